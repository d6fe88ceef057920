/*
 * Spin-box control built on RangeControlBase: the template's ValueTextBox is two-way bound to
 * Value, and the read-only UpValueCommand and DownValueCommand step Value by the shared Step
 * amount. Each command is enabled only while Value is strictly inside the range in its direction.
 * OnValueChanged asks both commands to re-query, so buttons bound to them grey out at the limits.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Gazette.Windows.Controls.Primitives;
using Gazette.Windows.Input;

namespace Gazette.Windows.Controls
{
    public class NumericUpDown : RangeControlBase
    {
        /// <summary>
        /// Registered read-only so only code holding the key can assign the command; bindings still
        /// read it through UpValueCommandProperty.
        /// </summary>
        private static readonly DependencyPropertyKey UpValueCommandPropertyKey = DependencyProperty.RegisterReadOnly(nameof(UpValueCommand), typeof(ICommand), typeof(NumericUpDown), new PropertyMetadata());
        public static readonly DependencyProperty UpValueCommandProperty = UpValueCommandPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey DownValueCommandPropertyKey = DependencyProperty.RegisterReadOnly(nameof(DownValueCommand), typeof(ICommand), typeof(NumericUpDown), new PropertyMetadata());
        public static DependencyProperty DownValueCommandProperty = DownValueCommandPropertyKey.DependencyProperty;

        static NumericUpDown()
        {
            // Points the default style key at this type so WPF uses the NumericUpDown style from
            // theme resources instead of the base class style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(NumericUpDown), new FrameworkPropertyMetadata(typeof(NumericUpDown)));
        }

        public ICommand UpValueCommand
        {
            get => GetValue(UpValueCommandProperty) as ICommand;
            private set => SetValue(UpValueCommandPropertyKey, value);
        }

        public ICommand DownValueCommand
        {
            get => GetValue(DownValueCommandProperty) as ICommand;
            private set => SetValue(DownValueCommandPropertyKey, value);
        }

        public NumericUpDown()
        {
            // Created per instance because the delegates read this control's Value and range.
            UpValueCommand = new RelayCommand(UpValueCommandOnExecute, UpValueCommandOnCanExecute);
            DownValueCommand = new RelayCommand(DownValueCommandOnExecute, DownValueCommandOnCanExecute);
        }

        public override void OnApplyTemplate()
        {
            // When a template is applied again, the binding on the old text box is removed first,
            // so it no longer writes into Value.
            if (ValueTextBox != null && BindingOperations.IsDataBound(ValueTextBox, TextBox.TextProperty))
            {
                BindingOperations.ClearBinding(ValueTextBox, TextBox.TextProperty);
            }

            base.OnApplyTemplate();

            ValueTextBox = GetTemplateChild("ValueTextBox") as TextBox;

            if (ValueTextBox != null)
            {
                // Text is converted to double; input that fails conversion gives a validation
                // error and leaves Value unchanged.
                var valueBinding = new Binding
                {
                    Source = this,
                    Mode = BindingMode.TwoWay,
                    Path = new PropertyPath(nameof(Value))
                };

                BindingOperations.SetBinding(ValueTextBox, TextBox.TextProperty, valueBinding);
            }
        }

        protected override void OnValueChanged(double oldValue, double newValue)
        {
            base.OnValueChanged(oldValue, newValue);

            // Bound buttons re-evaluate the limits here; for example, once Value reaches a Maximum
            // of 10, the up command reports it cannot run.
            if (UpValueCommand is RelayCommand upValueCommand)
            {
                upValueCommand.RaiseCanExecuteChanged();
            }
            if (DownValueCommand is RelayCommand downValueCommand)
            {
                downValueCommand.RaiseCanExecuteChanged();
            }
        }

        private TextBox ValueTextBox { get; set; }

        private void UpValueCommandOnExecute()
        {
            IncreaseStep();
        }

        private bool UpValueCommandOnCanExecute()
        {
            // The comparison is strict, so the command is disabled at Value equal to Maximum.
            return Value < Maximum;
        }

        private void DownValueCommandOnExecute()
        {
            DecreaseStep();
        }

        private bool DownValueCommandOnCanExecute()
        {
            return Minimum < Value;
        }
    }
}
