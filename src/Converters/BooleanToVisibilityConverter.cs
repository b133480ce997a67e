/*
 * Maps a boolean binding value to Visibility: true gives Visible and anything else, including null
 * or a non-bool value, gives Collapsed.
 */
using System;
using System.Windows.Data;
using System.Windows;

namespace Beetle.Sl.EditorControl.Converters
{
    public class BooleanToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool? dvalue = value as bool?;
            Visibility trueValue = Visibility.Visible;
            Visibility falseValue = Visibility.Collapsed;
            // Any non-null parameter inverts the mapping, so true with parameter "x" gives
            // Collapsed.
            if (parameter != null)
            {
                trueValue = Visibility.Collapsed;
                falseValue = Visibility.Visible;
            }

            if (dvalue.HasValue && dvalue.Value)
            {
                return trueValue;
            }
            else
            {
                return falseValue;
            }
        }

        /// <summary>
        /// One-way only: converting back always throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

}
