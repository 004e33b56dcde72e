/*
 * Base for grid row items. Each property raises PropertyChanged through MVVM Light's Set only when
 * its value actually changes, so bound grids update. The selection flags have public setters for
 * the UI to toggle. Type, name, description, modify time and tip have protected setters, so only
 * derived classes fill them.
 */
using System;
using Evlelia.Common.Modules.DeviceManage.Model.ListViewItem;
using GalaSoft.MvvmLight;
using Evlelia.Common.Utils;

namespace Evlelia.DocumentSearch.Model.DataGridItem
{
    public abstract class DataGridItemBase : ViewModelBase, ISelectable
    {
        protected DataGridItemBase() { }

        public bool IsSelected
        {
            get { return _isSelected; }
            // The property name is passed as a string here; it must match the property's name or
            // bindings will not see the change.
            set { Set<bool>("IsSelected", ref _isSelected, value); }
        }
        public bool IsSelectedDevice
        {
            get { return _isSelectedDevice; }
            set { Set<bool>("IsSelectedDevice", ref _isSelectedDevice, value); }
        }
        public NodeDeviceType ItemType
        {
            get { return _itemType; }
            protected set { Set(() => ItemType, ref _itemType, value); }
        }
        public NodeDeviceTypeRoot ItemTypeRoot
        {
            get { return _itemTypeRoot; }
            protected set { Set(() => ItemTypeRoot, ref _itemTypeRoot, value); }
        }

        public string ItemName
        {
            get { return _itemName; }
            protected set
            {
                Set(() => ItemName, ref _itemName, value);
            }
        }
        public string ItemDesc
        {
            get { return _itemDesc; }
            protected set { Set(() => ItemDesc, ref _itemDesc, value); }
        }
        public DateTime ItemModifyTime
        {
            get { return _itemModifyTime; }
            protected set { Set(() => ItemModifyTime, ref _itemModifyTime, value); }
        }

        public string ItemTip
        {
            get { return _itemTip; }
            protected set { Set(() => ItemTip, ref _itemTip, value); }
        }

        /// <summary>
        /// Text fields start as empty strings rather than null, so bindings show blank.
        /// ItemModifyTime stays DateTime.MinValue until a derived class sets it.
        /// </summary>
        private string _itemName = string.Empty;
        private string _itemDesc = string.Empty;
        private string _itemTip = string.Empty;
        private bool _isSelected;
        private bool _isSelectedDevice;
        private NodeDeviceType _itemType;
        private NodeDeviceTypeRoot _itemTypeRoot;
        private DateTime _itemModifyTime;
    }
}
