/*
 * The troubleshooting wizard's page (five stages, TroubleShootingViewModel). The view registers itself
 * as the single TroubleShootingView instance in SimpleIoc, where TroubleShootingViewModel.TsView
 * resolves it; it scrolls back to the top on the "ScrollToHome" message the context menu sends, and
 * while stage four is open (RegEvents/UnRegEvents) keeps the gather log scrolled to its end.
 */
using System.Windows.Controls;
using Evlelia.TroubleShooting.Resources.Dictionary;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;

namespace Evlelia.TroubleShooting.View
{
    public partial class TroubleShootingView : UserControl
    {
        public TroubleShootingView()
        {
            InitializeComponent();
            DataContext = new TroubleShootingVmLocator().TroubleShootingVM;
            if (!SimpleIoc.Default.IsRegistered<TroubleShootingView>())
            {
                SimpleIoc.Default.Register(() => this);
            }
            Messenger.Default.Register<string>(this, msg =>
            {
                if (msg == "ScrollToHome")
                {
                    Dispatcher.Invoke(() => MainScrollViewer.ScrollToHome());
                }
            });
        }

        /// <summary>阶段四展开：采集日志更新时滚动到末尾</summary>
        public void RegEvents()
        {
            GatherDetailsTextBox.TextChanged -= GatherDetailsTextBox_TextChanged;
            GatherDetailsTextBox.TextChanged += GatherDetailsTextBox_TextChanged;
        }

        /// <summary>阶段四折叠：不再跟随采集日志</summary>
        public void UnRegEvents()
        {
            GatherDetailsTextBox.TextChanged -= GatherDetailsTextBox_TextChanged;
        }

        private void GatherDetailsTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            GatherDetailsTextBox.ScrollToEnd();
        }
    }
}
