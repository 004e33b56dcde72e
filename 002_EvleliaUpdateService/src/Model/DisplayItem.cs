/*
 * Holds one module's progress value and status text for the update window; each setter goes
 * through MvvmLight's Set, which raises a change notification only when the value differs, so
 * bound views refresh.
 */
using GalaSoft.MvvmLight;

namespace Evlelia.Update.Model
{
    /// <summary>
    /// 升级界面上一个模块的进度显示项
    /// </summary>
    public class DisplayItem : ObservableObject
    {
        private double jobProgress;
        private string jobContent;

        public double JobProgress
        {
            get { return jobProgress; }
            set { Set(ref jobProgress, value); }
        }

        public string JobContent
        {
            get { return jobContent; }
            set { Set(ref jobContent, value); }
        }
    }
}
