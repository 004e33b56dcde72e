/*
 * Describes one business menu entry for binding: its name, icon address, menu level and hosted
 * control. It also holds icons, a tag, an enabled flag and a page type that only code in the same
 * assembly may set. Each setter goes through MVVM Light's Set, which stores the value and raises
 * PropertyChanged only when the value actually changes.
 */
using System.Windows.Controls;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Evlelia.Common.Model;

namespace Evlelia.Model
{
    /// <summary>
    /// 业务项目包装类，包含相关信息
    /// 业务项目使用中...
    /// </summary>
    public class BusinessItem : ObservableObject
    {
        #region ViewModel基础属性

        private string _bizName = string.Empty;

        public string BizName
        {
            get { return _bizName; }
            set { Set(() => BizName, ref _bizName, value); }
        }

        private string _bizIconUrl = string.Empty;

        public string BizIconUrl
        {
            get { return _bizIconUrl; }
            set { Set(() => BizIconUrl, ref _bizIconUrl, value); }
        }

        /// <summary>
        /// Starts at int.MinValue, so an entry whose level was never assigned reads that value
        /// rather than 0.
        /// </summary>
        private int _bizMenuLevel = int.MinValue;

        public int BizMenuLevel
        {
            get { return _bizMenuLevel; }
            set { Set(() => BizMenuLevel, ref _bizMenuLevel, value); }
        }

        /// <summary>
        /// Holds the control shown for this entry; ToString reports its Name.
        /// </summary>
        private UserControl _bizContent;

        public UserControl BizContent
        {
            get { return _bizContent; }
            set { Set(() => BizContent, ref _bizContent, value); }
        }

        private Image _bizIcon;

        public Image BizIcon
        {
            get { return _bizIcon; }
            internal set { Set(() => BizIcon, ref _bizIcon, value); }
        }

        private Image _bizSelectedIcon;

        public Image BizSelectedIcon
        {
            get { return _bizSelectedIcon; }
            internal set { Set(() => BizSelectedIcon, ref _bizSelectedIcon, value); }
        }

        private object _bizTag;

        public object BizTag
        {
            get { return _bizTag; }
            internal set { Set(() => BizTag, ref _bizTag, value); }
        }

        /// <summary>
        /// Entries start enabled; only internal code can turn one off.
        /// </summary>
        private bool _bizIsEnabled = true;

        public bool BizIsEnabled
        {
            get { return _bizIsEnabled; }
            internal set { Set(() => BizIsEnabled, ref _bizIsEnabled, value); }
        }

        private ModulePageType _bizPageType;

        public ModulePageType BizPageType
        {
            get { return _bizPageType; }
            internal set { Set(() => BizPageType, ref _bizPageType, value); }
        }

        public override string ToString()
        {
            // When no control is set, the format prints an empty slot for it, e.g.
            // BuinessItem(Home, level 1, icon x.png, control ).
            return
                string.Format("BuinessItem({0}, level {1}, icon {2}, control {3})", BizName, BizMenuLevel,
                    BizIconUrl, BizContent != null ? BizContent.Name : null);
        }

        #endregion

    }
}
