/*
 * Attachable service that handles a request and returns a response, or returns null to pass it on.
 */
namespace Gazette.Windows.Interactivity
{
    public abstract class InteractionService : AttachableObject
    {
        protected internal abstract IInteractionServiceResponse Execute(IInteractionServiceRequest request);
    }
}
