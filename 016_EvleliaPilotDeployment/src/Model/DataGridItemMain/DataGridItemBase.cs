/*
 * Abstract base for the deployment grid rows, built on MVVM Light's ViewModelBase, so each
 * property setter raises PropertyChanged only when the value actually changes. Derived rows fill
 * the Item* display fields through the protected setters, while the two selection flags stay open
 * to the view. Setting IsSelectedDevice also reaches the shared CfgBackupUploadViewModel through
 * the service locator and recomputes its select-all flag. That view model must therefore be
 * registered before any row's IsSelectedDevice is set.
 */
using GalaSoft.MvvmLight;
using Evlelia.Common.Modules.DeviceManage.Model.ListViewItem;
using Evlelia.Common.Utils;
using Evlelia.PilotDeployment.ViewModel;
using Microsoft.Practices.ServiceLocation;
using System;

namespace Evlelia.PilotDeployment.Model.DataGridItemMain
{
    public abstract class DataGridItemBase : ViewModelBase, ISelectable
    {
        private string _itemName = string.Empty;

        private string _itemDesc = string.Empty;

        private string _itemTip = string.Empty;

        private bool _isSelected = false;

        private bool _isSelectedDevice = false;

        private NodeDeviceType _itemType;

        private NodeDeviceTypeRoot _itemTypeRoot;

        private DateTime _itemModifyTime = DateTime.MinValue;

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                Set(() => this.IsSelected, ref _isSelected, value);                
            }
        }

        public bool IsSelectedDevice
        {
            get { return _isSelectedDevice; }
            set
            {
                Set(() => this.IsSelectedDevice, ref _isSelectedDevice, value);

                // The recompute runs on every assignment, even when the value is unchanged, and it
                // checks all rows, not only this one.
                var CfgBackupUploadVM = ServiceLocator.Current.GetInstance<CfgBackupUploadViewModel>();
                // The foreach casts each item to DataGridItemDeviceBackupUpload, so CurDeviceItems
                // must hold only that type. The first unselected row sets IsAllSelect to false and
                // stops. If every row is selected, or the collection is empty, IsAllSelect becomes
                // true. For example, flags true, false, true stop at the second row with false.
                foreach (DataGridItemDeviceBackupUpload SelectedDevice in CfgBackupUploadVM.CurDeviceItems)
                {
                    if (!SelectedDevice.IsSelectedDevice)
                    {
                        CfgBackupUploadVM.IsAllSelect = false;
                        return;
                    }
                }
                CfgBackupUploadVM.IsAllSelect = true;
            }
        }

        public NodeDeviceType ItemType
        {
            get { return _itemType; }
            protected set
            {
                Set(() => this.ItemType, ref _itemType, value);
            }
        }

        public NodeDeviceTypeRoot ItemTypeRoot
        {
            get { return _itemTypeRoot; }
            protected set
            {
                Set(() => this.ItemTypeRoot, ref _itemTypeRoot, value);
            }
        }

        public string ItemName
        {
            get { return _itemName; }
            protected set
            {
                Set(() => this.ItemName, ref _itemName, value);
            }
        }

        public string ItemDesc
        {
            get { return _itemDesc; }
            protected set
            {
                Set(() => this.ItemDesc, ref _itemDesc, value);
            }
        }

        public DateTime ItemModifyTime
        {
            get { return _itemModifyTime; }
            protected set
            {
                Set(() => this.ItemModifyTime, ref _itemModifyTime, value);
            }
        }

        public string ItemTip
        {
            get { return _itemTip; }
            protected set
            {
                Set(() => this.ItemTip, ref _itemTip, value);
            }
        }

    }
}
