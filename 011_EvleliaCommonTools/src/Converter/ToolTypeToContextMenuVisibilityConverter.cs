/*
 * One-way converter that shows a context menu only for tools of type Custom and collapses it for
 * every other ToolType.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Evlelia.CommonTools.Model;

namespace Evlelia.CommonTools.Converter
{
    [ValueConversion(typeof(ToolType), typeof(Visibility))]
    public class ToolTypeToContextMenuVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This is an unboxing cast, so a null or non-ToolType value throws instead of falling
            // back to Collapsed.
            ToolType toolType = (ToolType) value;
            if (toolType == ToolType.Custom)
            {
                return Visibility.Visible;
            }
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
