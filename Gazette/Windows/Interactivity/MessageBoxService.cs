/*
 * Answers message box requests by showing a message box and returning the button the user chose.
 */
using System.Windows;

namespace Gazette.Windows.Interactivity
{
    public sealed class MessageBoxService : InteractionService
    {
        protected internal override IInteractionServiceResponse Execute(IInteractionServiceRequest request)
        {
            if (request is not MessageBoxServiceRequest r)
            {
                // Returning null lets the collection try the next service.
                return null;
            }

            // Blocks until the user closes the box.
            var result = MessageBox.Show(r.Message, r.Caption, r.Button, r.Icon, r.DefaultResult, r.Options);

            return new MessageBoxServiceResponse(result);
        }
    }
}
