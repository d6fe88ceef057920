/*
 * Response carrying the bool returned by the page's or frame's Navigate call.
 */
namespace Gazette.Windows.Interactivity
{
    public class NavigationServiceResponse : IInteractionServiceResponse
    {
        public bool Result
        {
            get;
        }

        public NavigationServiceResponse(bool result)
        {
            Result = result;
        }
    }
}
