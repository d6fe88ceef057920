using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Gazette.Windows.Interactivity
{
    /// <summary>
    /// Navigates the nearest enclosing Page or Frame in the visual tree to the requested URI.
    /// </summary>
    public class NavigationService : InteractionService
    {
        protected internal override IInteractionServiceResponse Execute(IInteractionServiceRequest request)
        {
            if (request is not NavigationServiceRequest)
            {
                return null;
            }

            var r = (NavigationServiceRequest)request;

            DependencyObject element;
            // Stops at the first Page or Frame above the associated object, or at null when there
            // is none.
            for (element = AssociatedObject;
                 element is not null && element is Page == false && element is Frame == false;
                 element = VisualTreeHelper.GetParent(element))
            {
            }

            // The page's NavigationService is null when the page is not hosted by a navigator;
            // such a page falls through to the null below.
            if (element is Page && ((Page)element).NavigationService is not null)
            {
                var service = ((Page)element).NavigationService;
                var result = service.Navigate(r.SourceUri);
                return new NavigationServiceResponse(result);
            }

            if (element is Frame)
            {
                var service = (Frame)element;
                var result = service.Navigate(r.SourceUri);
                return new NavigationServiceResponse(result);
            }

            // Null lets the next service in the collection try the request.
            return null;
        }
    }
}
