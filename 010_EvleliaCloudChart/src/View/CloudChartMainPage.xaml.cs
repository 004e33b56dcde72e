/*
 * Code-behind for the chart page. It restores the magnifier style from CloudChartPreference.xml in
 * the working directory and writes the style back on every combo change. As the mouse moves over
 * SmallImage, it shows either an ellipse or a rectangle magnifier near the pointer. Both
 * magnifiers paint SmallImage through a VisualBrush, so showing a region only means setting the
 * brush Viewbox and moving the canvas. The left column holding NodeTreeExpander is clamped to
 * 250–350 while the splitter drags, set to zero when the expander collapses, and restored from
 * _col0GridLength when it expands. cGrid is sized to follow SmallImage's aspect ratio.
 */
using log4net;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml;

namespace Evlelia.CloudChart.View
{
    /// <summary>
    /// CloudChartMainPage.xaml 的交互逻辑
    /// </summary>
    public partial class CloudChartMainPage
    {
        private static readonly log4net.ILog Lgr = log4net.LogManager.GetLogger(typeof(CloudChartMainPage));

        /// <summary>
        /// These static fields read the const fields declared below; consts are compile-time
        /// values, so declaring them later does not leave these lengths at zero.
        /// </summary>
        private static readonly GridLength ExpanderMinGridLength = new GridLength(CloudChartMainPage.ExpanderMinWidth);
        private static readonly GridLength ExpanderMaxGridLength = new GridLength(CloudChartMainPage.ExpanderMaxWidth);
        private static readonly GridLength ZeroGridLength = new GridLength(CloudChartMainPage.GridSpliterZeroLength);
        private static readonly Thickness RightDeviceGridSmallMargin = new Thickness(20, 0, 0, 0);
        private static readonly Thickness RightDeviceGridBigMargin = new Thickness(50, 0, 0, 0);

        private const double ExpanderMinWidth = 250;
        private const double ExpanderMaxWidth = 350;
        private const double GridSpliterZeroLength = 0;
        private const double GridSpliterNormalLength = 3;

        /// <summary>
        /// Fill brushes of magnifierEllipse and magnifierRectangle, cached in the constructor so
        /// the mouse handler can move their Viewbox directly.
        /// </summary>
        private VisualBrush vbe;
        private VisualBrush vbr;

        /// <summary>
        /// Left column width, saved on collapse and on each drag step and reapplied on expand.
        /// </summary>
        private GridLength _col0GridLength;

        public CloudChartMainPage()
        {
            try
            {
                InitializeComponent();
                NodeTreeExpander.IsExpanded = true;
                GridSplitter.Width = CloudChartMainPage.GridSpliterNormalLength;
                RightDeviceGrid.Margin = CloudChartMainPage.RightDeviceGridSmallMargin;
                // Starts at the minimum of the 250–350 range that GridSplitter_DragDelta enforces.
                RootGrid.ColumnDefinitions[0].Width = CloudChartMainPage.ExpanderMinGridLength;
                this.magnifierCanvas.Visibility = Visibility.Hidden;
                this.rectangleCanvas.Visibility = Visibility.Hidden;
                // The casts require both shapes to be filled with a VisualBrush in XAML; pointing
                // both brushes at SmallImage makes each magnifier show a region of the same image.
                vbe = (VisualBrush)(magnifierEllipse.Fill);
                vbe.Visual = SmallImage;
                vbr = (VisualBrush)(magnifierRectangle.Fill);
                vbr.Visual = SmallImage;

                XmlDocument doc = new XmlDocument();
                // With no resolver, external references in the preference file are not fetched.
                doc.XmlResolver = null;
                if (System.IO.File.Exists("CloudChartPreference.xml"))
                {
                    try
                    {
                        // A failed load is only logged, and the lookup below still runs; if it
                        // finds no node, the combo keeps its XAML default.
                        doc.Load("CloudChartPreference.xml");
                    }
                    catch (Exception ex)
                    {
                        Lgr.Error(ex);
                    }
                    XmlNode lv1Node = doc.SelectSingleNode("CloudChartPreference/MigniferStyle");
                    if (lv1Node != null)
                    {
                        // Any text other than Ellipse selects index 1, the rectangle.
                        if (lv1Node.InnerText == "Ellipse")
                        {
                            this.MagniferCbx.SelectedIndex = 0;
                        }
                        else
                        {
                            this.MagniferCbx.SelectedIndex = 1;
                        }
                    }
                }
                // The handlers are attached only after the saved selection is restored, so
                // restoring does not fire MagniferCbx_SelectionChanged and rewrite the file.
                MagniferCbx.SelectionChanged += this.MagniferCbx_SelectionChanged;
                SmallImage.PreviewMouseMove += new System.Windows.Input.MouseEventHandler(this.SmallImage_PreviewMouseMove);
                SmallImage.MouseLeave += new System.Windows.Input.MouseEventHandler(SmallImage_MouseLeave);
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
        }

        /// <summary>
        /// Persists the selection, writing Rectangle for index 1 and Ellipse for any other index.
        /// An existing file is edited in place; if it lacks MigniferStyle, nothing changes but the
        /// file is still saved. A missing file is created with a declaration, root and style
        /// element.
        /// </summary>
        private void MagniferCbx_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                if (System.IO.File.Exists("CloudChartPreference.xml"))
                {

                    doc.Load("CloudChartPreference.xml");
                    XmlNode lv1Node = doc.SelectSingleNode("CloudChartPreference/MigniferStyle");
                    if (lv1Node != null)
                    {
                        if (this.MagniferCbx.SelectedIndex == 1)
                        {
                            lv1Node.InnerText = "Rectangle";
                        }
                        else
                        {
                            lv1Node.InnerText = "Ellipse";
                        }
                    }
                }
                else
                {
                    // add xml-declaration  
                    XmlDeclaration xmldecl;
                    xmldecl = doc.CreateXmlDeclaration("1.0", "utf-8", null);
                    doc.AppendChild(xmldecl);
                    XmlElement lv0Node = doc.CreateElement("CloudChartPreference");
                    doc.AppendChild(lv0Node);
                    XmlElement lv1Node = doc.CreateElement("MigniferStyle");

                    lv0Node.AppendChild(lv1Node);
                    if (this.MagniferCbx.SelectedIndex == 1)
                    {
                        lv1Node.InnerText = "Rectangle";
                    }
                    else
                    {
                        lv1Node.InnerText = "Ellipse";
                    }
                }

                
                
                // Both branches reach Save; any load or save error is logged and not shown to the
                // user.
                doc.Save("CloudChartPreference.xml");
            }
            catch (Exception ex)
            {
                Lgr.Error(ex);
            }
        }

        private void SmallImage_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Hides both magnifiers when the pointer leaves the image; the combo choice decides
            // which one reappears on the next move.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                this.magnifierCanvas.Visibility = Visibility.Hidden;
                this.rectangleCanvas.Visibility = Visibility.Hidden;
            }));
        }

        void SmallImage_PreviewMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                System.Windows.Point point = e.MouseDevice.GetPosition(SmallImage);

                // Nothing is shown while SmallImage is not hit-test visible.
                if (SmallImage.IsHitTestVisible)
                {
                    if (this.MagniferCbx.SelectedIndex == 1)
                    {
                        // Rectangle mode scales the Viewbox with the image: it is 200/500 of the
                        // actual width and height and starts 90/500 of each to the left of and
                        // above the pointer. For a 500x500 image with the pointer at (100,100),
                        // the Viewbox is (10,10,200,200); for a 1000-wide image, X = 100 - 180 =
                        // -80 and width is 400.
                        Rect rect = vbr.Viewbox;
                        rect.X = point.X - 90 * SmallImage.ActualWidth / 500;
                        rect.Y = point.Y - 90 * SmallImage.ActualHeight / 500;
                        rect.Width = 200 * SmallImage.ActualWidth / 500;
                        rect.Height = 200 * SmallImage.ActualHeight / 500;
                        vbr.Viewbox = rect;
                        // Centres the canvas on the pointer, then shifts it 10 right and 65 down.
                        double leftLength = point.X - this.magnifierRectangle.Width / 2 + 10;
                        double topLength = point.Y - this.magnifierRectangle.Height / 2 + 65;
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            this.rectangleCanvas.SetValue(Canvas.LeftProperty, leftLength);
                            this.rectangleCanvas.SetValue(Canvas.TopProperty, topLength);
                            this.rectangleCanvas.Visibility = Visibility.Visible;
                        }));
                    }
                    else
                    {
                        // Ellipse mode derives both axes from ActualHeight alone: a square 144/600
                        // of the height, starting 60/600 of it to the left of and above the
                        // pointer. For a 600-high image with the pointer at (300,200), the Viewbox
                        // is (240,140,144,144).
                        Rect ovbRect = vbe.Viewbox;
                        ovbRect.X = point.X - 60 * SmallImage.ActualHeight / 600;
                        ovbRect.Y = point.Y - 60 * SmallImage.ActualHeight / 600;
                        ovbRect.Width = 144 * SmallImage.ActualHeight / 600;
                        ovbRect.Height = 144 * SmallImage.ActualHeight / 600;
                        vbe.Viewbox = ovbRect;

                        // Centres the canvas on the pointer, then shifts it 15 right and 60 down.
                        double leftLength = point.X - this.magnifierEllipse.Width / 2 + 15;
                        double topLength = point.Y - this.magnifierEllipse.Height / 2 + 60;
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            this.magnifierCanvas.SetValue(Canvas.LeftProperty, leftLength);
                            this.magnifierCanvas.SetValue(Canvas.TopProperty, topLength);
                            this.magnifierCanvas.Visibility = Visibility.Visible;
                        }));
                    }

                }
            }
            catch (Exception ex)
            {
                // Errors during mouse tracking are logged at debug level only and do not propagate
                // to the input event.
                Lgr.Debug(ex);
            }
        }

        /// <summary>
        /// On each drag step, records the current column 0 width and snaps it into 250–350. For
        /// example, a 200-wide column becomes 250 and a 400-wide column becomes 350.
        /// </summary>
        private void GridSplitter_DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            try
            {
                try
                {
                    _col0GridLength = RootGrid.ColumnDefinitions[0].Width;
                    if (_col0GridLength.Value < CloudChartMainPage.ExpanderMinWidth)
                    {
                        RootGrid.ColumnDefinitions[0].Width = CloudChartMainPage.ExpanderMinGridLength;
                    }
                    else if (_col0GridLength.Value > CloudChartMainPage.ExpanderMaxWidth)
                    {
                        RootGrid.ColumnDefinitions[0].Width = CloudChartMainPage.ExpanderMaxGridLength;
                    }

                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message);
                }
            }
            finally
            {
                // Runs whether the clamping succeeds or throws, setting DataBase.IsDruging to
                // true.
                Evlelia.CloudChart.Model.DataBase.IsDruging = true;
            }

        }


        private void NodeTreeExpander_Collapsed(object sender, RoutedEventArgs e)
        {
            try
            {
                // Hides the splitter and saves the column width before zeroing it, so
                // NodeTreeExpander_Expanded can put it back.
                GridSplitter.Width = CloudChartMainPage.GridSpliterZeroLength;
                _col0GridLength = RootGrid.ColumnDefinitions[0].Width;
                RootGrid.ColumnDefinitions[0].Width = CloudChartMainPage.ZeroGridLength;
            }
            catch (Exception ex)
            {
                Lgr.Debug(ex);
            }
        }

        private void NodeTreeExpander_Expanded(object sender, RoutedEventArgs e)
        {
            try
            {
                GridSplitter.Width = CloudChartMainPage.GridSpliterNormalLength;
                RootGrid.ColumnDefinitions[0].Width = _col0GridLength;
            }
            catch (Exception ex)
            {
                Lgr.Debug(ex);
            }
        }

        private void cGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                // Makes cGrid's height minus 10 follow the image's aspect ratio, then adds 10.
                // With cGrid 310 high and an 800x600 image, width = 300 × 4/3 + 10 = 410; any
                // exception from the assignment is logged at debug level.
                this.cGrid.Width = (this.cGrid.ActualHeight - 10) * (this.SmallImage.ActualWidth / this.SmallImage.ActualHeight) + 10;
            }
            catch (Exception ex)
            {
                Lgr.Debug(ex);
            }
        }
    }
}
