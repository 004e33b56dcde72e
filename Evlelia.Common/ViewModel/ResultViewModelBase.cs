using System.Windows;
using GalaSoft.MvvmLight;

namespace Evlelia.Common.ViewModel
{
    /// <summary>View model of a result/detail window: filled by InitParam with its window, title and text.</summary>
    public abstract class ResultViewModelBase : ViewModelBase
    {
        public abstract void InitParam(Window win, string title = "标题", string content = "内容");
    }
}
