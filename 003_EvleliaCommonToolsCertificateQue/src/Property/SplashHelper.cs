/*
 * Lets the splash window's own thread process its pending window messages while it waits for the
 * main view model (MainViewModel's splash loop).
 */
using System.Windows.Threading;

namespace Evlelia.CommonTools.CertificateQuery.Property
{
    public static class SplashHelper
    {
        public static void DoEvents()
        {
            DispatcherFrame frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background,
                new DispatcherOperationCallback(f => { ((DispatcherFrame)f).Continue = false; return null; }), frame);
            Dispatcher.PushFrame(frame);
        }
    }
}
