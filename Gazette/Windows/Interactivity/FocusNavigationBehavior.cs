/*
 * Moves keyboard focus in a set direction when a chosen key is pressed, without modifiers, inside
 * the attached element. It uses PreviewKeyDown, which tunnels down through the element, so it sees
 * the key before the focused child does and marks it handled.
 */
using System.Windows;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;

namespace Gazette.Windows.Interactivity
{
    public sealed class FocusNavigationBehavior : Behavior<UIElement>
    {
        public Key Key { get; set; }

        public FocusNavigationDirection Direction { get; set; }

        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.PreviewKeyDown += AssociatedObjectOnKeyDown;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.PreviewKeyDown -= AssociatedObjectOnKeyDown;

            base.OnDetaching();
        }

        private void AssociatedObjectOnKeyDown(object sender, KeyEventArgs e)
        {
            // Any held modifier, such as Shift or Ctrl, leaves the key to normal handling.
            if (Keyboard.Modifiers != default)
            {
                return;
            }

            if (e.Key != Key)
            {
                return;
            }

            // Focus moves from the element that received the key, not from the behavior's host.
            if (e.OriginalSource is not UIElement element)
            {
                return;
            }

            element.MoveFocus(new TraversalRequest(Direction));
            e.Handled = true;
        }
    }
}
