/*
 * Maps a boolean to one of two opacity values given in the converter parameter as "on-off"; for
 * example "1-0.3" gives 1 for true and 0.3 otherwise.
 */
using System;
using System.Windows.Data;

namespace Beetle.Sl.EditorControl.Converters
{
    public class BooleanToOpacityConverter
        : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var result = "1-0";
            if (parameter != null)
            {
                result = parameter.ToString();
            }
            double visibilityValue = 1;
            double invisibilityValue = 0;
            var arr = result.Split('-');
            // Without exactly two parts the defaults 1 and 0 stay; a part that fails to parse
            // becomes 0.
            if (arr.Length == 2)
            {
                double.TryParse(arr[0], out visibilityValue);
                double.TryParse(arr[1], out invisibilityValue);
            }
            // False, null and non-boolean values all give the second number.
            if (value is bool? && ((bool?)value).Value)
            {
                return visibilityValue;
            }
            return invisibilityValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
