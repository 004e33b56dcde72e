/*
 * Abstract base for device rows in the log receive and log download grids. It holds name,
 * description, tip, device types, modify time and two selection flags. The descriptive values have
 * protected setters, so only derived row types fill them in. Each selection setter also fetches
 * its page's view model from the ServiceLocator and recomputes that page's IsAllSelect from all
 * current rows, keeping the select-all box in step with single toggles.
 */
using System;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Evlelia.Common.Modules.DeviceManage.Model.ListViewItem;
using Evlelia.Common.ServicesExport;
using Evlelia.Common.Utils;
using Evlelia.Maintenance.ViewModel;
using Microsoft.Practices.ServiceLocation;

namespace Evlelia.Maintenance.Model.DataGridItem
{
    public abstract class DataGridItemBase : ViewModelBase, ISelectable
    {
        private string _itemName = string.Empty;
        private string _itemDesc = string.Empty;
        private string _itemTip = string.Empty;

        #region 属性
        /// <summary>
        /// 设备选中
        /// </summary>
        private bool _isSelected;
        /// <summary>
        /// Assigning this needs ServiceLocator.Current to be set up and able to supply a
        /// LogReceiveViewModel.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                // The recount below runs on every assignment, even when Set found the value
                // unchanged, and costs one pass over the current rows.
                Set("IsSelected", ref _isSelected, value);

                //遍历判断是否全部选中
                LogReceiveViewModel logServer = ServiceLocator.Current.GetInstance<LogReceiveViewModel>();
                // Every element of CurDeviceItems is cast to DataGridItemDeviceLogRecveive, so a
                // row of any other type there throws InvalidCastException. The first unselected
                // row sets IsAllSelect to false and ends the setter early.
                foreach (DataGridItemDeviceLogRecveive item in logServer.CurDeviceItems)
                {
                    if (item.IsSelected == false)
                    {
                        logServer.IsAllSelect = false;
                        return;
                    }
                }
                // Reached only when no row is unselected, including when the list is empty. For
                // example, rows [true, true] give true, while [true, false] stop at the second row
                // with false.
                logServer.IsAllSelect = true;
            }
        }

        /// <summary>
        /// 设备选中
        /// </summary>
        private bool _isSelectedDevice;
        public bool IsSelectedDevice
        {
            get
            {
                return _isSelectedDevice;
            }
            set
            {
                Set("IsSelectedDevice", ref _isSelectedDevice, value);

                //遍历判断是否全部选中
                LogDownloadViewModel downloadServer = ServiceLocator.Current.GetInstance<LogDownloadViewModel>();
                // Same rule as IsSelected, but checked against LogDownloadViewModel and
                // IsSelectedDevice; rows there must be DataGridItemDeviceLogDownload.
                foreach ( DataGridItemDeviceLogDownload item in downloadServer.CurDeviceItems )
                {
                    if ( item.IsSelectedDevice == false )
                    {
                        downloadServer.IsAllSelect = false;
                        return;
                    }
                }
                downloadServer.IsAllSelect = true;
            }
        }

        /// <summary>
        /// 设备大类
        /// </summary>
        private NodeDeviceType _itemType;
        public NodeDeviceType ItemType
        {
            get
            {
                return _itemType;
            }
            protected set
            {
                Set(() => ItemType, ref _itemType, value);
            }
        }

        /// <summary>
        /// 设备小类
        /// </summary>
        private NodeDeviceTypeRoot _itemTypeRoot;
        public NodeDeviceTypeRoot ItemTypeRoot
        {
            get
            {
                return _itemTypeRoot;
            }
            protected set
            {
                Set(() => ItemTypeRoot, ref _itemTypeRoot, value);
            }
        }

        /// <summary>
        /// 节点名称
        /// </summary>
        public string ItemName
        {
            get
            {
                return _itemName;
            }
            protected set
            {
                Set(() => ItemName, ref _itemName, value);
            }
        }

        /// <summary>
        /// 节点描述,显示站点名称
        /// </summary>
        public string ItemDesc
        {
            get
            {
                return _itemDesc;
            }
            protected set
            {
                Set(() => ItemDesc, ref _itemDesc, value);
            }
        }

        /// <summary>
        /// 节点修改时间,最近通信时间
        /// </summary>
        private DateTime _itemModifyTime;
        /// <summary>
        /// DateTime is a struct, so this starts at DateTime.MinValue until a derived class sets it.
        /// </summary>
        public DateTime ItemModifyTime
        {
            get
            {
                return _itemModifyTime;
            }
            protected set
            {
                Set(() => ItemModifyTime, ref _itemModifyTime, value);
            }
        }

        /// <summary>
        /// 节点备注/提示
        /// </summary>
        public string ItemTip
        {
            get
            {
                return _itemTip;
            }
            protected set
            {
                Set(() => ItemTip, ref _itemTip, value);
            }
        }
        #endregion
    }
}
