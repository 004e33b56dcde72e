/*
 * Code-behind for the splash window; it only builds the window from its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Evlelia.CommonTools.CertificateQuery.View
{
    /// <summary>
    /// 启动页面交互逻辑
    /// </summary>
    public partial class SplashView : Window
    {
        public SplashView()
        {
            InitializeComponent(); 
        }
    }
}
