using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Gazette.Windows.Data
{
    /// <summary>
    /// Adds an integer offset, by default 1, and subtracts it back, e.g. a zero-based index 4 shows
    /// as 5.
    /// </summary>
    [ValueConversion(typeof(int), typeof(int))]
    public class IndexShiftConverter : IValueConverter
    {
        /// <summary>
        ///   Converts a value.
        /// </summary>
        /// <param name="value">
        ///   The value produced by the binding source.
        /// </param>
        /// <param name="targetType">
        ///   The type of the binding target property.
        /// </param>
        /// <param name="parameter">
        ///   The converter parameter to use.
        /// </param>
        /// <param name="culture">
        ///   The culture to use in the converter.
        /// </param>
        /// <returns>
        ///   A converted value.
        ///   If the method returns null, the valid null value is used.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Offset used when no parameter is given.
            int offset = 1;
            if (parameter is not null)
            {
                // The parameter must be a boxed int; a string from XAML markup throws here.
                offset = (int)parameter;
            }

            // The value must be a boxed int; a null or other type throws.
            return (int)value + offset;
        }

        /// <summary>
        ///   Converts a value.
        /// </summary>
        /// <param name="value">
        ///   The value that is produced by the binding target.
        /// </param>
        /// <param name="targetType">
        ///   The type to convert to.
        /// </param>
        /// <param name="parameter">
        ///   The converter parameter to use.
        /// </param>
        /// <param name="culture">
        ///   The culture to use in the converter.
        /// </param>
        /// <returns>
        ///   A converted value.
        ///   If the method returns null, the valid null value is used.
        /// </returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Same default and parameter rule as Convert, so both directions stay inverse.
            int offset = 1;
            if (parameter is not null)
            {
                offset = (int)parameter;
            }

            // Example: shown 5 with the default offset goes back to 4.
            return (int)value - offset;
        }
    }
}
