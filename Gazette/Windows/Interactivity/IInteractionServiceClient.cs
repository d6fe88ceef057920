using System;

namespace Gazette.Windows.Interactivity
{
    /// <summary>
    /// A view-model side object whose requests a view-side manager answers.
    /// </summary>
    public interface IInteractionServiceClient
    {
        event EventHandler<InteractionServiceRequestedEventArgs> ServiceRequested;
    }
}
