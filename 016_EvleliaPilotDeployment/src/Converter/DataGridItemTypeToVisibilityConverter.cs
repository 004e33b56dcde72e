/*
 * Maps a NodeDeviceType to visibility for grid bindings, collapsing Custom entries and showing
 * every other type.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Evlelia.Common.Modules.DeviceManage.Model.ListViewItem;

namespace Evlelia.PilotDeployment.Converter
{
    [ValueConversion(typeof(NodeDeviceType), typeof(Visibility))]
    public class DataGridItemTypeToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This is an unboxing cast, so the bound value must be a boxed NodeDeviceType; null or
            // any other type throws.
            var nodeDeviceType = (NodeDeviceType)value;

            if (nodeDeviceType == NodeDeviceType.Custom)
            {
                return Visibility.Collapsed;
            }
            else
            {
                return Visibility.Visible;
            }

        }

        /// <summary>
        /// One-way converter; ConvertBack always throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
