/*
 * Request holding the target URI, which starts as null.
 */
using System;

namespace Gazette.Windows.Interactivity
{
    public class NavigationServiceRequest : IInteractionServiceRequest
    {
        public Uri SourceUri = null;
    }
}
