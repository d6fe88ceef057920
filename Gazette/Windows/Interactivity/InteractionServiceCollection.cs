/*
 * Ordered list of services attached together to one target.
 */
namespace Gazette.Windows.Interactivity
{
    public sealed class InteractionServiceCollection : AttachableObjectCollection<InteractionService>
    {
        internal InteractionServiceCollection()
        {
        }

        /// <summary>
        /// Asks each service in order and stops at the first non-null response. For example, a
        /// navigation request passes a MessageBoxService and is answered by a later
        /// NavigationService. Returns null when the list is empty or no service answers.
        /// </summary>
        internal IInteractionServiceResponse Execute(IInteractionServiceRequest request)
        {
            IInteractionServiceResponse response = null;

            foreach (var service in this)
            {
                response = service.Execute(request);
                if (response is not null)
                {
                    break;
                }
            }

            return response;
        }
    }
}
