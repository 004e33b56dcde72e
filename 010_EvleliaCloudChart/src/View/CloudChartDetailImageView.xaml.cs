/*
 * Handles the window's own chrome buttons and the zoom and pan of the chart image, all through one
 * TransformGroup resource whose first child scales and second child translates the image. The zoom
 * buttons and the mouse wheel step the scale by 0.1 between 1.0 and 2.0 around the image centre,
 * updating the percentage label and which zoom buttons are enabled. Dragging with the left button
 * changes the translation, refusing any axis that would pull an image edge inside the grid.
 * ImageChange re-clamps the translation after every zoom and grid resize. The left-button handler
 * must record the drag start before moves can pan.
 */
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Evlelia.CloudChart.View
{
    /// <summary>
    /// CloudChartDetailImageView.xaml 的交互逻辑
    /// </summary>
    public partial class CloudChartDetailImageView : Window
    {
        /// <summary>
        /// Last pointer position in cGrid1 coordinates, set on left button down over the image and
        /// advanced on every dragged move.
        /// </summary>
        private Point ptFirst;
        private TransformGroup group;
        private ScaleTransform scal;
        public CloudChartDetailImageView()
        {
            InitializeComponent();
            textBlock.Text = "100%";
            ZoomOutButton.IsEnabled = false;
            // The transforms come from the ImageView resource, found by walking up from the image
            // to cGrid1. The code relies on the scale being Children[0] and the translate being
            // Children[1]. Zoom-out starts disabled because the scale starts at 1.
            group = SmallImage.FindResource("ImageView") as TransformGroup;
            scal = group.Children[0] as ScaleTransform;
        }
        private void MiniWindow(object sender, RoutedEventArgs e)
        {
            this.WindowState = System.Windows.WindowState.Minimized;
        }

        private void CloseWindow(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The restore and maximise buttons swap visibility so that only the one matching the next
        /// action shows.
        /// </summary>
        private void NormalWindow(object sender, RoutedEventArgs e)
        {
            this.WindowState = System.Windows.WindowState.Normal;
            this.maxMize.Visibility = Visibility.Visible;
            this.normalMize.Visibility = Visibility.Collapsed;
        }

        private void MaxWindow(object sender, RoutedEventArgs e)
        {
            this.WindowState = System.Windows.WindowState.Maximized;
            this.maxMize.Visibility = Visibility.Collapsed;
            this.normalMize.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Zooms in one 0.1 step about the image centre, and does nothing once both axes reach 2.
        /// For example, from 1.0, ten presses reach 2.0 and disable this button. Zoom-out is
        /// enabled first because any press leaves room to zoom out.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            ZoomOutButton.IsEnabled = true;

            if (scal.ScaleX >= 2 && scal.ScaleY >= 2)
            {
                return;
            }
            // The centre uses the untransformed layout size, since a render transform does not
            // change ActualWidth.
            scal.CenterX = this.SmallImage.ActualWidth / 2;
            scal.CenterY = this.SmallImage.ActualHeight / 2;
            scal.ScaleX += 0.1;
            scal.ScaleY += 0.1;
            if ((scal.ScaleX >= 2) && (scal.ScaleY >= 2))
            {
                btnAdd.IsEnabled = false;
            }
            else
            {
                btnAdd.IsEnabled = true;
            }
            // Re-clamps the translation so zooming cannot leave a gap at an edge.
            TranslateTransform trans = group.Children[1] as TranslateTransform;
            ImageChange(trans);
            textBlock.Text = string.Format("{0}%", scal.ScaleX*100);
        }

        /// <summary>
        /// Mirror of Button_Click: steps down by 0.1, stops at 1 and then disables zoom-out.
        /// </summary>
        private void Button_Click1(object sender, RoutedEventArgs e)
        {
            btnAdd.IsEnabled = true;
            if (scal.ScaleX <= 1 && scal.ScaleY <= 1)
            {
                return;
            }
            scal.CenterX = this.SmallImage.ActualWidth / 2;
            scal.CenterY = this.SmallImage.ActualHeight / 2;
            scal.ScaleX -= 0.1;
            scal.ScaleY -= 0.1;
            if ((scal.ScaleX <= 1) && (scal.ScaleY <= 1))
            {
                ZoomOutButton.IsEnabled = false;
            }
            else
            {
                ZoomOutButton.IsEnabled = true;
            }
            TranslateTransform trans = group.Children[1] as TranslateTransform;
            ImageChange(trans);
            textBlock.Text = string.Format("{0}%", scal.ScaleX*100);
        }
        /// <summary>
        /// Wheel up zooms in and wheel down zooms out by 0.1, ignoring turns past either limit. The
        /// enable rules also depend on direction: a wheel-down that lands on 1.0 disables zoom-out,
        /// while any wheel-up re-enables it.
        /// </summary>
        private void img_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            var pos = e.GetPosition(cGrid1);
            if (((scal.ScaleX <= 1 && scal.ScaleY <= 1) && e.Delta < 0) || ((scal.ScaleX >= 2 && scal.ScaleY >= 2 && e.Delta > 0)))
            {
                return;
            }

            scal.CenterX = this.SmallImage.ActualWidth / 2;
            scal.CenterY = this.SmallImage.ActualHeight / 2;
            if (e.Delta > 0)
            {
                scal.ScaleX += 0.1;
                scal.ScaleY += 0.1;
            }
            else
            {
                scal.ScaleX -= 0.1;
                scal.ScaleY -= 0.1;

            }

            TranslateTransform trans = group.Children[1] as TranslateTransform;
            ImageChange(trans);
            if (scal.ScaleX <= 1 && scal.ScaleY <= 1 && e.Delta < 0)
            {
                ZoomOutButton.IsEnabled = false;
            }
            else
            {
                ZoomOutButton.IsEnabled = true;
            }
            if (scal.ScaleX >= 2 && scal.ScaleY >= 2 && e.Delta > 0)
            {
                btnAdd.IsEnabled = false;
            }
            else
            {
                btnAdd.IsEnabled = true;
            }
            textBlock.Text = string.Format("{0}%", scal.ScaleX*100);
        }

        /// <summary>
        /// Pans by the step since the last point while the left button is held. An axis is blocked
        /// when moving right or down would push the left or top edge past its margin, or moving
        /// left or up would pull the right or bottom edge inside the grid less its margin. Only
        /// unblocked axes move, and with both blocked nothing moves.
        /// </summary>
        private void img_MouseMove(object sender, MouseEventArgs e)
        {
            Point ptNow = e.GetPosition(cGrid1);
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                TransformGroup group = SmallImage.FindResource("ImageView") as TransformGroup;
                TranslateTransform trans = group.Children[1] as TranslateTransform;

                double deltaX = ptNow.X - ptFirst.X;
                double deltaY = ptNow.Y - ptFirst.Y;

                // TranslatePoint includes the render transform, so these are the image's current
                // on-screen corners in grid coordinates.
                var initLocation = SmallImage.TranslatePoint(new Point(0,0),cGrid1);
                var endLocation = SmallImage.TranslatePoint(new Point(SmallImage.ActualWidth, SmallImage.ActualHeight), cGrid1);
              
                bool X2Flag = true;
                bool Y2Flag = true;
                if (((initLocation.Y + deltaY > SmallImage.Margin.Top) && (deltaY > 0)) || ((endLocation.Y + deltaY < cGrid1.ActualHeight - SmallImage.Margin.Bottom) && (deltaY < 0)))
                {
                   
                    Y2Flag = false;
                }
                if (((initLocation.X + deltaX > SmallImage.Margin.Left) && (deltaX > 0)) || ((endLocation.X + deltaX < cGrid1.ActualWidth - SmallImage.Margin.Right) && (deltaX < 0)))
                {
                    X2Flag = false;
                }
                if (X2Flag&&!Y2Flag)
                {
                    trans.X += deltaX;
                }
                if (!X2Flag)
                {
                    if (Y2Flag)
                    {
                        trans.Y += deltaY;
                    }
                }
                if (X2Flag)
                {
                    if (Y2Flag)
                    {
                        trans.X += deltaX;
                        trans.Y += deltaY;
                    }
                }
                
                // Updated even when an axis is blocked, so a blocked step is dropped rather than
                // applied later.
                ptFirst = ptNow;
            }

        }

        private void SmallImage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ptFirst = e.GetPosition(cGrid1);
        }

        /// <summary>
        /// When the transformed image is shorter than the grid, the translation is reset to zero
        /// and nothing else happens. Otherwise each edge that shows a gap is pulled back. For
        /// example, with a top margin of 10 and the top edge at 30, trans.Y drops by 20. Both
        /// corners are read once, before any correction.
        /// </summary>
        public void ImageChange(TranslateTransform trans)
        {
            Point imageInit = this.SmallImage.TranslatePoint(new Point(0, 0), cGrid1);
            Point imageEnd = this.SmallImage.TranslatePoint(new Point(SmallImage.ActualWidth, SmallImage.ActualHeight), cGrid1);

            if ((imageEnd.Y - imageInit.Y) < cGrid1.ActualHeight)
            {
                trans.Y = 0;
                trans.X = 0;
                return;
            }

            if (imageInit.Y > SmallImage.Margin.Top)
            {
                double y = SmallImage.Margin.Top - imageInit.Y;
                trans.Y += y;
            }
            if (imageInit.X > SmallImage.Margin.Left)
            {
                double x = SmallImage.Margin.Left - imageInit.X;
                trans.X += x;
            }

            if (imageEnd.Y < cGrid1.ActualHeight - SmallImage.Margin.Bottom)
            {
                double y = (cGrid1.ActualHeight - SmallImage.Margin.Bottom) - imageEnd.Y;
                trans.Y += y;
            }
            if (imageEnd.X < cGrid1.ActualWidth - SmallImage.Margin.Right)
            {
                double x = (cGrid1.ActualWidth - SmallImage.Margin.Right) - imageEnd.X;
                trans.X += x;
            }
        }

        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Fixes the image's Width and Height to its current rendered size and matches the
            // maximise and restore buttons to the new state, however it was reached. A minimised
            // window is left alone.
            if (this.WindowState == System.Windows.WindowState.Maximized)
            {
                this.SmallImage.Height = SmallImage.ActualHeight;
                this.SmallImage.Width = SmallImage.ActualWidth;
                this.maxMize.Visibility = Visibility.Collapsed;
                this.normalMize.Visibility = Visibility.Visible;
            }
            if (this.WindowState == System.Windows.WindowState.Normal)
            {
                this.SmallImage.Height = SmallImage.ActualHeight;
                this.SmallImage.Width = SmallImage.ActualWidth;
                this.maxMize.Visibility = Visibility.Visible;
                this.normalMize.Visibility = Visibility.Collapsed;
            }
        }

        private void cGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                // Sizes the grid to the image's aspect ratio, keeping 10 units as padding. For
                // example, a grid height of 510 and an image of 800 by 400 give (510 - 10) * 2 +
                // 10 = 1010. The width depends only on height, so the SizeChanged this raises
                // recomputes the same value. Exceptions here are swallowed without logging.
                cGrid1.Width = (cGrid1.ActualHeight - 10) * (SmallImage.ActualWidth / SmallImage.ActualHeight) + 10;
                TranslateTransform trans = group.Children[1] as TranslateTransform;
                ImageChange(trans);
            }
            catch (Exception ex)
            {
            }
        }
    }
}
