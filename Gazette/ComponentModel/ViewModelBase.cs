using System;
using Gazette.Windows.Interactivity;

namespace Gazette.ComponentModel
{
    public class ViewModelBase : BindableBase, IInteractionServiceClient
    {
        public event EventHandler<InteractionServiceRequestedEventArgs> ServiceRequested;

        /// <summary>
        /// Raises the ServiceRequested event.
        /// </summary>
        /// <param name="request">The service request.</param>
        /// <returns>The response of the service request.</returns>
        protected IInteractionServiceResponse RaiseServiceRequested(IInteractionServiceRequest request)
        {
            InteractionServiceRequestedEventArgs e = new InteractionServiceRequestedEventArgs(request);

            // Handlers answer by setting Response on the shared args, and the last handler to set
            // it wins. With no subscriber, the method returns whatever Response holds unchanged.
            this.ServiceRequested?.Invoke(this, e);

            return e.Response;
        }
    }
}
