/*
 * Holds one row of a NetFlow statistics table for WPF binding: a sequence number, the inbound and
 * outbound interface names, and the received and sent traffic. Every value is a ready-to-display
 * string, so any number formatting happens before assignment. Each property goes through MVVM
 * Light's Set, which raises PropertyChanged only when the value actually changes.
 */
using GalaSoft.MvvmLight;

namespace Evlelia.Maintenance.Model
{
    /// <summary>
    /// NetFlow显示类
    /// </summary>
    public class FlowStatisticsDisplay : ObservableObject
    {
        #region 私有字段
        /// <summary>
        /// 序号
        /// </summary>
        private string _displayNum = "";

        /// <summary>
        /// 入变量
        /// </summary>
        private string _displayEnterInterface = string.Empty;

        /// <summary>
        /// 出接口
        /// </summary>
        private string _displayExitInterface = string.Empty;

        /// <summary>
        /// 接受流量
        /// </summary>
        private string _displayReciveNum = "";

        /// <summary>
        /// 发生流量
        /// </summary>
        private string _displaySendNum = string.Empty;
        #endregion

        #region 公开属性
        /// <summary>
        /// 序号
        /// </summary>
        public string DisplayNum
        {
            get { return this._displayNum; }
            set
            {
                // All backing fields start as empty strings, never null, so a new row binds as
                // blank cells until it is filled.
                this.Set<string>(() => DisplayNum, ref this._displayNum, value);
            }

        }

        /// <summary>
        /// 入变量
        /// </summary>
        public string DisplayEnterInterface
        {
            get { return this._displayEnterInterface; }
            set
            {
                this.Set<string>(() => DisplayEnterInterface, ref this._displayEnterInterface, value);
            }
        }

        /// <summary>
        /// 出接口
        /// </summary>
        public string DisplayExitInterface
        {
            get { return this._displayExitInterface; }
            set
            {
                this.Set<string>(() => DisplayExitInterface, ref this._displayExitInterface, value);
            }
        }

        /// <summary>
        /// 接受流量
        /// </summary>
        public string DisplayReciveNum
        {
            get { return this._displayReciveNum; }
            set
            {
                this.Set<string>(() => DisplayReciveNum, ref this._displayReciveNum, value);
            }
        }

        /// <summary>
        /// 发生流量
        /// </summary>
        public string DisplaySendNum
        {
            get { return this._displaySendNum; }
            set
            {
                this.Set<string>(() => DisplaySendNum, ref this._displaySendNum, value);
            }
        }
        #endregion
    }
}
