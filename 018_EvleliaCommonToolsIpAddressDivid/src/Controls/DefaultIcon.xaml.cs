/*
 * Code-behind for an Image control whose markup sets no properties; the constructor only loads
 * that markup.
 */
using System.Windows.Controls;

namespace Evlelia.CommonTools.IpAddressDivided.Controls
{
    /// <summary>
    ///     DefaultIcon.xaml 的交互逻辑
    /// </summary>
    public partial class DefaultIcon
    {
        public DefaultIcon()
        {
            this.InitializeComponent();
        }
    }
}
