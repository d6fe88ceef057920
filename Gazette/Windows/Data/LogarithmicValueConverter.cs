using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Gazette.Windows.Data
{
    /// <summary>
    /// Shows a value as its logarithm and maps it back by raising the base to that power.
    /// </summary>
    [ValueConversion(typeof(double), typeof(double))]
    public class LogarithmicValueConverter : IValueConverter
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
            // Base 10 when no parameter is given.
            double logBase = 10.0;
            if (parameter is not null)
            {
                // The parameter must be a boxed double; an int or a string throws.
                logBase = (double)parameter;
            }

            // Change of base: log base b of x is ln x / ln b, e.g. 1000 gives 3. Zero gives
            // negative infinity and a negative value gives NaN.
            return Math.Log((double)value) / Math.Log(logBase);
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
            // Same default base as Convert so the two directions are inverse.
            double logBase = 10.0;
            if (parameter is not null)
            {
                logBase = (double)parameter;
            }

            // Example: 3 with base 10 gives 1000.
            return Math.Pow(logBase, (double)value);
        }
    }
}
