/*
 * Drives the database statistics chart by writing the chart-type and 3D-style combo box choices
 * into the inspection view model, which exposes one visibility per chart kind and a View3D flag.
 * Both selection handlers fetch the view model from DataContext on first use and keep it in VM for
 * later calls. A wheel handler also scrolls the nearest enclosing ScrollViewer by half the wheel
 * delta.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Evlelia.Maintenance.Util;
using Evlelia.Maintenance.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using System.Dynamic;
using System.Windows.Threading;
using Evlelia.Maintenance.Model;

using System.Windows.Media.Effects;
using System.Windows.Interactivity;

namespace Evlelia.Maintenance.View
{
    /// <summary>
    /// DatabaseState.xaml 的交互逻辑
    /// </summary>
    public partial class DatabaseState : UserControl
    {
        /// <summary>
        /// Stays null if DataContext is not an IMCInspectionViewModel, and the next handler call
        /// tries the cast again.
        /// </summary>
        private IMCInspectionViewModel VM { get; set; }
        public DatabaseState()
        {
            InitializeComponent();
        }


        private void ChartTypeCmb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (null == VM)
                {
                    VM = this.DataContext as IMCInspectionViewModel;
                }

                // Index 0 is columns, 1 pie, 2 points; any other index, including -1 when nothing
                // is selected, falls back to columns. Exactly one of the three visibilities is
                // Visible afterwards.
                switch (ChartTypeCmb.SelectedIndex)
                {
                    case 0:
                        VM.ColumnVisibility = Visibility.Visible;
                        VM.PieVisibility = Visibility.Collapsed;
                        VM.PointVisibility = Visibility.Collapsed;
                        // Setting View3D to the opposite value and back leaves it unchanged but
                        // makes two assignments, so whatever reacts to View3D changes runs again
                        // for the newly shown column chart.
                        if (VM.View3D)
                        {
                            VM.View3D = false;
                            VM.View3D = true;
                        }
                        else
                        {
                            VM.View3D = true;
                            VM.View3D = false;
                        }
                        break;
                    case 1:
                        VM.ColumnVisibility = Visibility.Collapsed;
                        VM.PieVisibility = Visibility.Visible;
                        VM.PointVisibility = Visibility.Collapsed;
                        break;
                    case 2:
                        VM.ColumnVisibility = Visibility.Collapsed;
                        VM.PieVisibility = Visibility.Collapsed;
                        VM.PointVisibility = Visibility.Visible;
                        break;
                    default:
                        VM.ColumnVisibility = Visibility.Visible;
                        VM.PieVisibility = Visibility.Collapsed;
                        VM.PointVisibility = Visibility.Collapsed;
                        break;
                }

            }
            catch (Exception)
            {
            }
        }

        private void ChartStyleCmb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (null == VM)
                {
                    VM = this.DataContext as IMCInspectionViewModel;
                }


                // Index 1 selects 3D; 0, -1 or any other index selects flat.
                switch (ChartStyleCmb.SelectedIndex)
                {
                    case 0:
                        VM.View3D = false;
                        break;
                    case 1:
                        VM.View3D = true;
                        break;
                    default:
                        VM.View3D = false;
                        break;
                }

            }
            catch (Exception)
            {
            }
        }

        private void TechAnnounceDataGrid_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            DependencyObject obj = (DependencyObject)sender;
            ScrollViewer scrollviewer = ViewHelper.FindVisualParent<ScrollViewer>(obj);
            // Both branches use the same formula, offset minus half the delta: Delta -120 gives
            // offset + 60 (scroll down), +120 gives offset - 60; a zero delta scrolls nothing.
            if (e.Delta < 0 && scrollviewer != null)
            {
                scrollviewer.ScrollToVerticalOffset(scrollviewer.VerticalOffset - e.Delta / 2);
            }
            if (e.Delta > 0 && scrollviewer != null)
            {
                scrollviewer.ScrollToVerticalOffset(scrollviewer.VerticalOffset - e.Delta / 2);
            }
        }
    }

}
