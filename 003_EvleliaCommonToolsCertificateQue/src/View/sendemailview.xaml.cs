/*
 * Code-behind for the e-mail dialog window; it only builds the window from its XAML.
 */
using System.Windows;
using System.Windows.Controls;


namespace Evlelia.CommonTools.CertificateQuery.View
{
    /// <summary>
    /// 发送邮件页面交互逻辑
    /// </summary>
    public partial class SendEmailView : Window
    {
        public SendEmailView()
        {
            InitializeComponent(); 
        }
    }
}
