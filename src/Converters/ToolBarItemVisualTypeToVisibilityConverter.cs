/*
 * Turns a toolbar item's visual type into a Visibility that hides an element for drop-down buttons
 * and for a null value, and shows it for the other types.
 */
using System;
using System.Windows;
using System.Windows.Data;
using Beetle.Sl.EditorControl.Core;

namespace Beetle.Sl.EditorControl.Converters
{
    public class ToolBarItemVisualTypeToVisibilityConverter
        : IValueConverter
    {

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return Visibility.Collapsed;
            }
            ToolBarItemVisualTypeEnum visual = ToolBarItemVisualTypeEnum.Button;
            // Parsing the string form accepts either an enum value or its name.
            Enum.TryParse(value.ToString(), out visual);
            if (visual == ToolBarItemVisualTypeEnum.DropDownButton)
            {
                return Visibility.Collapsed;
            }

            return Visibility.Visible;
        }

        /// <summary>
        /// Only one-way binding is supported.
        /// </summary>
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
