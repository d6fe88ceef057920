/*
 * Trigger action that acts on the window holding its associated element; its only action closes
 * that window.
 */
using System.Windows;
using Microsoft.Xaml.Behaviors;

namespace Gazette.Windows.Interactivity
{
    public sealed class ManageWindowTriggerAction : TriggerAction<DependencyObject>
    {
        public WindowManagementAction Action
        {
            get { return (WindowManagementAction)GetValue(ActionProperty); }
            set { SetValue(ActionProperty, value); }
        }

        protected override void Invoke(object parameter)
        {
            // Finds the window that contains the element; an element not inside a window yields
            // null, and the action does nothing.
            var window = Window.GetWindow(AssociatedObject);

            if (window is null)
            {
                return;
            }

            // Any value other than Close is ignored.
            if (Action == WindowManagementAction.Close)
            {
                window.Close();
            }
        }

        public static readonly DependencyProperty ActionProperty = DependencyProperty.Register(
            nameof(Action),
            typeof(WindowManagementAction),
            typeof(ManageWindowTriggerAction));
    }
}
