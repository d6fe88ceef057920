using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace Gazette.Windows.Data
{
    /// <summary>
    /// Turns a file path into an image, giving null when the path does not name an existing file.
    /// </summary>
    public class StringToBitmapImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            BitmapImage result = null;

            // Convert the value to a string
            if (value is string stringValue)
            {
                // Check if the resource is a file on the file-system
                if (File.Exists(stringValue))
                {
                    // Convert the string to an absolute URI; a relative path is taken from the
                    // working directory, as File.Exists takes it
                    Uri uri = new Uri(Path.GetFullPath(stringValue), UriKind.Absolute);
                    // Convert the URI to a bitmap image
                    result = new BitmapImage(uri);
                }
            }

            return result;
        }
        
        /// <summary>
        /// Gives back the image source as an absolute URI string, not the original path.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string result = null;

            // Convert the value to a bitmap image
            if (value is BitmapImage bi)
            {
                result = bi.UriSource.AbsoluteUri;
            }

            return result;
        }
    }
}
