/*
 * Carries one request to ServiceRequested handlers and carries the response back; Response is
 * settable so a handler can fill it in.
 */
using System;

namespace Gazette.Windows.Interactivity
{
    public sealed class InteractionServiceRequestedEventArgs : EventArgs
    {
        public IInteractionServiceRequest Request { get; }

        public IInteractionServiceResponse Response { get; set; }

        public InteractionServiceRequestedEventArgs(IInteractionServiceRequest request)
        {
            Request = request;
        }
    }
}
