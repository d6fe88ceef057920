using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;
// ReSharper disable UnusedMember.Global

namespace Gazette.Windows.Interactivity
{
    /// <summary>
    /// This class provides a behavior for the WPF frame control, 
    /// which allows all the entries in the navigation history to be
    /// removed, except the latest page.
    /// </summary>
    public sealed class RemoveAllBackEntriesBehavior : Behavior<Frame>
    {
        /// <summary>
        /// Subscribes after the base call so that AssociatedObject is set.
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Navigated += FrameOnNavigated;
        }

        /// <summary>
        /// Unsubscribes before the base call clears AssociatedObject, so the frame no longer holds
        /// this behavior.
        /// </summary>
        protected override void OnDetaching()
        {
            AssociatedObject.Navigated -= FrameOnNavigated;
            base.OnDetaching();
        }

        private void FrameOnNavigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            // A frame without a navigation service has no history to trim, so nothing is done.
            if (sender is Frame { NavigationService: { } navigationService } frame)
            {
                // Removing one entry per pass until none is left keeps only the page just
                // navigated to.
                while (navigationService.CanGoBack)
                {
                    navigationService.RemoveBackEntry();
                }
            }
        }
    }
}
