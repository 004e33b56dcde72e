/*
 * Hosts the automatic inspection screen, whose content and bindings all come from the XAML loaded
 * by InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using Evlelia.Maintenance.Util;
using Evlelia.Maintenance.ViewModel;
using Evlelia.Maintenance.Model;
using GalaSoft.MvvmLight.Messaging;
using System.Dynamic;
using Microsoft.Scripting.Hosting;
using Microsoft.Scripting.Hosting.Providers;

using System.Windows.Interactivity;

namespace Evlelia.Maintenance.View
{
    /// <summary>
    /// CASAutomaticInspection.xaml 的交互逻辑
    /// </summary>
    public partial class CASAutomaticInspection : UserControl
    {
        public CASAutomaticInspection()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Does nothing, so e.Handled stays false and the grid and its ancestors still process the
        /// wheel as usual.
        /// </summary>
        private void TechAnnounceDataGrid_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
        }
    }
}
