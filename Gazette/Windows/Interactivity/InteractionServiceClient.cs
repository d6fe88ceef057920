/*
 * Lets code outside the view ask for an interaction by raising ServiceRequested and reading back
 * whatever response a handler stored in the event arguments.
 */
using System;

namespace Gazette.Windows.Interactivity
{
    public sealed class InteractionServiceClient : IInteractionServiceClient
    {
        public event EventHandler<InteractionServiceRequestedEventArgs> ServiceRequested;

        public InteractionServiceClient()
        {
        }

        public IInteractionServiceResponse RaiseServiceRequested(IInteractionServiceRequest request)
        {
            InteractionServiceRequestedEventArgs args = new InteractionServiceRequestedEventArgs(request);
            ServiceRequested?.Invoke(this, args);

            // Null when no handler is subscribed or none set a response.
            return args.Response;
        }
    }
}
