/*
 * Settings passed unchanged to MessageBox.Show by MessageBoxService; enum properties left unset
 * keep their zero value, for example no icon.
 */
using System.Windows;

namespace Gazette.Windows.Interactivity
{
    public sealed class MessageBoxServiceRequest : IInteractionServiceRequest
    {
        public string Message { get; set; }

        public string Caption { get; set; }

        public MessageBoxButton Button { get; set; }

        public MessageBoxImage Icon { get; set; }

        public MessageBoxResult DefaultResult { get; set; }

        public MessageBoxOptions Options { get; set; }
    }
}
