/*
 * Code-behind for the splitter info window: the "-" button calls MiniWindow to minimise it, and
 * the "×" and bottom close buttons both call CloseWindow.
 */
using System.Windows;

namespace Evlelia.CommonTools.LinkBudgetTool.View
{
    public partial class ShowSplitterInfoView
    {
        public ShowSplitterInfoView()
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
