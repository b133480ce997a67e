/*
 * One-way converter that returns a new GrayEffect only when the bound value is the boolean false.
 * True, null or any non-boolean value gives null, meaning no effect.
 */
using System;
using System.Windows.Data;
using Beetle.Sl.EditorControl.Effects;

namespace Beetle.Sl.EditorControl.Converters
{
    public class BooleanToGrayEffectConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var effect = value as Nullable<bool>;

            if (effect.HasValue && !effect.Value)
                return new GrayEffect();

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // ConvertBack always throws, so this converter works only in one-way bindings.
            throw new NotImplementedException();
        }
    }
}
