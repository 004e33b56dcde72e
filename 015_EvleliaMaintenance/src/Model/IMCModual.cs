/*
 * Describes one menu module for binding: a header text and an IconType icon. Each property raises
 * PropertyChanged through MVVM Light's Set only when its value changes.
 */
using GalaSoft.MvvmLight;

namespace Evlelia.Maintenance.Model
{
    public class IMCModual : ObservableObject
    {
        #region private field
        private string _headerName;
        private IconType _modualIcon;
        #endregion

        #region public property 
        /// <summary>
        /// 头名称
        /// </summary>
        public string HeaderName
        {
            get { return this._headerName; }
            set
            {
                // No initializer, so the header starts null until it is assigned.
                this.Set<string>(() => HeaderName, ref this._headerName, value);
            }
        }
        /// <summary>
        /// 菜单图标
        /// </summary>
        public IconType ModualIcon
        {
            get { return this._modualIcon; }
            set
            {
                this.Set<IconType>(() => ModualIcon, ref this._modualIcon, value);
            }
        }
        #endregion
    }
}
