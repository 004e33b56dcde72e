/*
 * Decides whether a grid row shows a detail element. Rows whose ItemType is Custom are hidden, and
 * of the rest only backup/upload device rows are shown, so a reboot row with a non-Custom type is
 * still Collapsed.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Evlelia.PilotDeployment.Model.DataGridItemMain;
using Evlelia.Common.Modules.DeviceManage.Model.ListViewItem;

namespace Evlelia.PilotDeployment.Converter
{
    [ValueConversion(typeof(DataGridItemBase), typeof(Visibility))]
    public class DataGridItemBaseToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The bound value must be a non-null DataGridItemBase, because the direct cast and the
            // ItemType read below both assume it.
            DataGridItemBase dataGridItemBase = (DataGridItemBase)value;

            if (dataGridItemBase.ItemType == NodeDeviceType.Custom)
            {
                return Visibility.Collapsed;
            }
            else
            {
                DataGridItemDeviceBackupUpload dataGridItemDeviceBackupUpload = dataGridItemBase as DataGridItemDeviceBackupUpload;
                
                if (dataGridItemDeviceBackupUpload == null)
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
            
        }

        /// <summary>
        /// One-way only: binding back to the source always throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
