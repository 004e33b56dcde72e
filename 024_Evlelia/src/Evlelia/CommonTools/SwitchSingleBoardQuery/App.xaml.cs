using System.Windows;
using Evlelia.CommonTools.SwitchSingleBoardQuery.Util;

namespace Evlelia.CommonTools.SwitchSingleBoardQuery
{
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // 加载配置文件中的皮肤
            Helper.SetResources();
        }
    }
}
