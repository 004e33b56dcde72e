/*
 * Tips window of a module page (DataContext: TipsViewModel). When it closes it sends itself through
 * the Messenger, so the page that opened it can open a new one next time.
 */
using System;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;

namespace Evlelia.Common.Modules.DeviceManage.View
{
    public partial class TipsView : Window
    {
        public TipsView()
        {
            InitializeComponent();
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            Messenger.Default.Send(this);
        }
    }
}
