/*
 * Averages the four sides of a Thickness for a binding, and turns a double back into a Thickness
 * with all four sides equal.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Gazette.Windows.Data
{
    public class ThicknessToDoubleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Thickness t = (Thickness) value;
            // Sides 2, 4, 6 and 8 give 20 / 4.0 = 5.0.
            return (t.Left + t.Top + t.Right + t.Bottom)/4.0;
        }
        
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return new Thickness((double)value);
        }
    }
}
