/*
 * Result of a shown message box; the internal constructor means only code in this assembly creates
 * it.
 */
using System.Windows;

namespace Gazette.Windows.Interactivity
{
    public sealed class MessageBoxServiceResponse : IInteractionServiceResponse
    {
        public MessageBoxResult Result { get; }

        internal MessageBoxServiceResponse(MessageBoxResult result)
        {
            Result = result;
        }
    }
}
