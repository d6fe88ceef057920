using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Gazette.Windows.Data
{
    /// <summary>
    /// Multiplies a numeric value by a numeric factor on the way out and divides by it on the way
    /// back.
    /// </summary>
    [ValueConversion(typeof(double), typeof(double))]
    public class ScalingValueConverter : IValueConverter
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
            // Any common numeric type is widened to double; anything else, including null, becomes
            // 0.
            double val;
            if (value is float fltVal) { val = fltVal; }
            else if (value is double dblVal) { val = dblVal; }
            else if (value is byte b8Val) { val = b8Val; }
            else if (value is short b16Val) { val = b16Val; }
            else if (value is ushort ub16Val) { val = ub16Val; }
            else if (value is int b32Val) { val = b32Val; }
            else if (value is uint ub32Val) { val = ub32Val; }
            else if (value is long b64Val) { val = b64Val; }
            else if (value is ulong ub64Val) { val = ub64Val; }
            else { val = 0.0; }

            // A non-numeric or missing parameter leaves the value unscaled, e.g. 2 with parameter
            // 0.5 gives 1.
            if (parameter is float fltParam) { val *= fltParam; }
            else if (parameter is double dblParam) { val *= dblParam; }
            else if (parameter is byte b8Param) { val *= b8Param; }
            else if (parameter is short b16Param) { val *= b16Param; }
            else if (parameter is ushort ub16Param) { val *= ub16Param; }
            else if (parameter is int b32Param) { val *= b32Param; }
            else if (parameter is uint ub32Param) { val *= ub32Param; }
            else if (parameter is long b64Param) { val *= b64Param; }
            else if (parameter is ulong ub64Param) { val *= ub64Param; }
            
            // Always a double, whatever the source type.
            return val;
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
            // Same widening as Convert, so an unknown value type becomes 0.
            double val;
            if (value is float fltVal) { val = fltVal; }
            else if (value is double dblVal) { val = dblVal; }
            else if (value is byte b8Val) { val = b8Val; }
            else if (value is short b16Val) { val = b16Val; }
            else if (value is ushort ub16Val) { val = ub16Val; }
            else if (value is int b32Val) { val = b32Val; }
            else if (value is uint ub32Val) { val = ub32Val; }
            else if (value is long b64Val) { val = b64Val; }
            else if (value is ulong ub64Val) { val = ub64Val; }
            else { val = 0.0; }

            // An integer zero factor is widened to 0.0, so division gives infinity or NaN rather
            // than an exception.
            if (parameter is float fltParam) { val /= fltParam; }
            else if (parameter is double dblParam) { val /= dblParam; }
            else if (parameter is byte b8Param) { val /= b8Param; }
            else if (parameter is short b16Param) { val /= b16Param; }
            else if (parameter is ushort ub16Param) { val /= ub16Param; }
            else if (parameter is int b32Param) { val /= b32Param; }
            else if (parameter is uint ub32Param) { val /= ub32Param; }
            else if (parameter is long b64Param) { val /= b64Param; }
            else if (parameter is ulong ub64Param) { val /= ub64Param; }

            return val;
        }
    }
}
