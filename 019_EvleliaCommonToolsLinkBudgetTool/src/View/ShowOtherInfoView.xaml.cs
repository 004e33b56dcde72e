/*
 * Code-behind for an info window: the "-" button minimises it, while the "×" button and the bottom
 * close button both call CloseWindow to close it.
 */
using System.Windows;

namespace Evlelia.CommonTools.LinkBudgetTool.View
{
    public partial class ShowOtherInfoView
    {
        public ShowOtherInfoView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        ///     最小化窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MiniWindow(object sender, RoutedEventArgs e)
        {
            // Only minimises, so the window and its contents stay alive.
            this.WindowState = WindowState.Minimized;
        }

        /// <summary>
        ///     关闭窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CloseWindow(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
