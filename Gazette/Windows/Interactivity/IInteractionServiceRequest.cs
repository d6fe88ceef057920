/*
 * An empty marker type for requests passed to service request handlers.
 */
namespace Gazette.Windows.Interactivity
{
    public interface IInteractionServiceRequest
    {
    }
}
