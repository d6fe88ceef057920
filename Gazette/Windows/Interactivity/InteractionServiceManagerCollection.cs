/*
 * Collection of service managers that only this assembly can create, as Interaction does for each
 * element.
 */
namespace Gazette.Windows.Interactivity
{
    public sealed class InteractionServiceManagerCollection : AttachableObjectCollection<InteractionServiceManager>
    {
        internal InteractionServiceManagerCollection()
        {
        }
    }
}
