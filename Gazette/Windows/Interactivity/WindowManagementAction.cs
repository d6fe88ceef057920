/*
 * Names three window operations: show, show as a dialog, and close.
 */
namespace Gazette.Windows.Interactivity
{
    public enum WindowManagementAction
    {
        Show,
        ShowDialog,
        Close,
    }
}
