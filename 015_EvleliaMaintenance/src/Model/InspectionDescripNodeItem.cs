/*
 * One node of the tree on the left side of the configuration inspection details view. It holds
 * description, solution and class text, plus IsExpanded and IsSelected flags a tree view can bind
 * two-way, and Children nests more nodes of the same type.
 */
using GalaSoft.MvvmLight;
using System.Collections.Generic;

namespace Evlelia.Maintenance.Model
{
    /// <summary>
    /// 配置巡检详情中左侧节点项类
    /// </summary>
    public class InspectionDescripNodeItem : ObservableObject
    {
        /// <summary>
        /// 节点名称
        /// </summary>
        private string _descripContent = string.Empty;
        /// <summary>
        /// 节点对应的解决方法
        /// </summary>
        private string _solutionContent = string.Empty;
        /// <summary>
        /// 节点对应的两类
        /// </summary>
        private string _classContent = string.Empty;

        #region field
        /// <summary>
        /// Both flags start false, so a new node appears collapsed and unselected.
        /// </summary>
        private bool _isExpanded;
        private bool _isSelected;
        #endregion
        public InspectionDescripNodeItem()
        {
            // Children starts as an empty list, never null, so leaf nodes need no null check.
            // Because it is a plain List, adding children after the view has bound raises no
            // change notification.
            this.Children = new List<InspectionDescripNodeItem>();
        }
        #region public property
        /// <summary>
        /// 测量项名称
        /// </summary>
        public string DescripContent
        {
            get { return this._descripContent; }
            set
            {
                // The three text fields start as empty strings, not null.
                this.Set<string>(() => DescripContent, ref this._descripContent, value);
            }
        }
        /// <summary>
        /// 测量项解决方法
        /// </summary>
        public string SolutionContent
        {
            get { return this._solutionContent; }
            set
            {
                this.Set<string>(() => SolutionContent, ref this._solutionContent, value);
            }
        }
        /// <summary>
        /// 测量项类别
        /// </summary>
        public string ClassContent
        {
            get { return this._classContent; }
            set
            {
                this.Set<string>(() => ClassContent, ref this._classContent, value);
            }
        }
        /// <summary>
        /// 是否展开
        /// </summary>
        public bool IsExpanded
        {
            get { return this._isExpanded; }
            set
            {
                this.Set<bool>(() => IsExpanded, ref this._isExpanded, value);
            }
        }
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsSelected
        {
            get { return this._isSelected; }
            set
            {
                this.Set<bool>(() => IsSelected, ref this._isSelected, value);
            }
        }
        /// <summary>
        /// 子集
        /// </summary>
        public List<InspectionDescripNodeItem> Children { get; set; }
        #endregion
    }
}
