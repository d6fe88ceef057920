/*
 * An empty marker type for what a handler sets as a request's response.
 */
namespace Gazette.Windows.Interactivity
{
    public interface IInteractionServiceResponse
    {
    }
}
