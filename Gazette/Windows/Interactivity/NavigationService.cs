/*
 * Answers navigation requests by navigating the nearest page or frame above the associated
 * element.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Gazette.Windows.Interactivity
{
    public class NavigationService : InteractionService
    {
        protected internal override IInteractionServiceResponse Execute(IInteractionServiceRequest request)
        {
            if (request is not NavigationServiceRequest r)
            {
                return null;
            }

            DependencyObject element;
            // Walks up the visual tree and stops at the first Page or Frame, or ends at null if
            // neither is found or nothing is attached. Because the walk stops at a Page, a Frame
            // further up is never reached from inside a page.
            for (element = AssociatedObject;
                 element is not null && element is not Page && element is not Frame;
                 element = VisualTreeHelper.GetParent(element))
            {
            }

            // The page's NavigationService is null when the page is not hosted by a navigator;
            // such a page falls through to the null below.
            if (element is Page page && page.NavigationService is not null)
            {
                var service = page.NavigationService;
                var result = service.Navigate(r.SourceUri);
                return new NavigationServiceResponse(result);
            }

            if (element is Frame frame)
            {
                // The bool returned by Navigate is carried back unchanged in the response.
                var result = frame.Navigate(r.SourceUri);
                return new NavigationServiceResponse(result);
            }

            return null;
        }
    }
}
