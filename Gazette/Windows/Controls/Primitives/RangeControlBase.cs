/*
 * Adds stepped changes to a WPF RangeBase, keeping Value clamped between Minimum and Maximum;
 * Shift picks SmallChange, otherwise LargeChange.
 */
using System;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Gazette.Windows.Controls.Primitives
{
    public class RangeControlBase : RangeBase
    {
        public double Step => Keyboard.Modifiers.HasFlag(ModifierKeys.Shift) ? SmallChange : LargeChange;

        public void IncreaseStep()
        {
            Value = Math.Min(Maximum, Value + Step);
        }

        public void DecreaseStep()
        {
            Value = Math.Max(Minimum, Value - Step);
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            base.OnMouseWheel(e);
            // One wheel notch reports a Delta of 120, so Delta 240 with Step 1 adds 2, and then
            // the result is clamped.
            Value = Math.Max(Minimum, Math.Min(Maximum, Value + Step * e.Delta / 120.0));
        }
    }
}
