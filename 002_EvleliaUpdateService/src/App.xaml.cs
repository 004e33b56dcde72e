using System.Windows;
using Evlelia.Update.Service;
using Evlelia.Update.Service.Interface;
using Evlelia.Update.ViewModel;
using GalaSoft.MvvmLight.Ioc;

namespace Evlelia.Update
{
    /// <summary>
    /// 升级程序：Evlelia.Update.exe [升级列表文件]，默认升级列表为程序目录下的 Update.xml
    /// </summary>
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            SimpleIoc.Default.Register<IAutoUpdateService, AutoUpdateService>();
            string updateFile = e.Args.Length > 0 ? e.Args[0] : null;
            var mainWindow = new MainWindow { DataContext = new MainViewModel(SimpleIoc.Default.GetInstance<IAutoUpdateService>(), updateFile) };
            mainWindow.Show();
            ((MainViewModel)mainWindow.DataContext).Start();
        }
    }
}
