/*
 * Keeps auto-hidden elements visible while the mouse is over the attached element. On MouseEnter
 * it walks from that element up its logical parents and sets IsMouseOnControl on every
 * AutoHideBehavior attached to any of them; MouseLeave clears the flag the same way. An
 * AutoHideBehavior on an element that is neither the stopper nor one of its ancestors is left
 * untouched.
 */
using System.Windows;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;

namespace Gazette.Windows.Xaml.Behaviors
{
    public class AutoHideStopperBehavior : Behavior<FrameworkElement>
    {
        protected override void OnAttached()
        {
            base.OnAttached();

            if (AssociatedObject is not null)
            {
                AssociatedObject.MouseEnter += AssociatedObjectOnMouseEnter;
                AssociatedObject.MouseLeave += AssociatedObjectOnMouseLeave;
            }
        }

        protected override void OnDetaching()
        {
            if (AssociatedObject is not null)
            {
                AssociatedObject.MouseEnter -= AssociatedObjectOnMouseEnter;
                AssociatedObject.MouseLeave -= AssociatedObjectOnMouseLeave;
            }

            base.OnDetaching();
        }

        private void AssociatedObjectOnMouseEnter(object sender, MouseEventArgs e)
        {
            // The walk stops at the first parent that is not a FrameworkElement.
            for (var target = AssociatedObject; target is not null; target = target.Parent as FrameworkElement)
            {
                foreach (var behavior in Interaction.GetBehaviors(target))
                {
                    if (behavior is AutoHideBehavior autoHideBehavior)
                    {
                        autoHideBehavior.IsMouseOnControl = true;
                    }
                }
            }
        }

        private void AssociatedObjectOnMouseLeave(object sender, MouseEventArgs e)
        {
            // Clearing the flag does not restart the timer; the next mouse move over the root
            // does.
            for (var target = AssociatedObject; target is not null; target = target.Parent as FrameworkElement)
            {
                foreach (var behavior in Interaction.GetBehaviors(target))
                {
                    if (behavior is AutoHideBehavior autoHideBehavior)
                    {
                        autoHideBehavior.IsMouseOnControl = false;
                    }
                }
            }
        }
    }
}
