/*
 * Holds one tab entry's name, list index and flag, and raises PropertyChanged so bound views
 * refresh. Subscribers are kept in one delegate field that the event accessors update with a
 * compare-and-exchange loop. Setting IsSelected also gets the main page view model from the
 * service locator. It then copies the new value onto the first TabItem in NBTableControl whose
 * header text equals TabItemName, and notifies.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows.Controls;
using Evlelia.Maintenance.ViewModel;
using GalaSoft.MvvmLight.Threading;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Ioc;
using Microsoft.Practices.ServiceLocation;

namespace Evlelia.Maintenance.Model
{
    public class TabItemList : INotifyPropertyChanged
    {
        /// <summary>
        /// An auto-property with no change notification; IsSelected compares it by exact,
        /// case-sensitive string equality against tab headers.
        /// </summary>
        public string TabItemName
        {
            get;
            set;
        }

        private bool isH3C;
        public bool IsZALMETIX
        {
            get
            {
                return this.isH3C;
            }
            set
            {
                this.isH3C = value;
                this.NotifyPropertyChanged("IsZALMETIX");
            }
        }

        private int listBoxSelectIndex;
        public int ListBoxSelectIndex
        {
            get
            {
                return this.listBoxSelectIndex;
            }
            set
            {
                this.listBoxSelectIndex = value;
                this.NotifyPropertyChanged("ListBoxSelectIndex");
            }
        }

        /// <summary>
        /// Holds every subscriber as one multicast delegate, which NotifyPropertyChanged invokes.
        /// </summary>
        private PropertyChangedEventHandler hh;
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                System.ComponentModel.PropertyChangedEventHandler handler = hh;
                System.ComponentModel.PropertyChangedEventHandler handler2;
                do
                {
                    handler2 = handler;
                    System.ComponentModel.PropertyChangedEventHandler value2 = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Combine(handler2, value);
                    // Publishes the combined delegate only if hh still equals the snapshot;
                    // otherwise the returned current value becomes the new snapshot and the loop
                    // retries, so a concurrent add or remove is not lost.
                    handler = System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangedEventHandler>(ref hh, value2, handler2);
                }
                while ((object)handler != (object)handler2);
            }

            remove
            {
                System.ComponentModel.PropertyChangedEventHandler handler = hh;
                System.ComponentModel.PropertyChangedEventHandler handler2;
                do
                {
                    handler2 = handler;
                    System.ComponentModel.PropertyChangedEventHandler value2 = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangedEventHandler>(ref hh, value2, handler2);
                }
                while ((object)handler != (object)handler2);
            }
        }

        public void NotifyPropertyChanged(string properName)
        {
            if (hh != null)
            {
                hh(this, new PropertyChangedEventArgs(properName));
            }
        }

        private bool _isSelected;
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                // Stored first so the loop and the notification both see the new value; there is
                // no comparison with the old value, so assigning the same value still syncs and
                // notifies.
                _isSelected = value;
                // Resolved on every set, so this assumes the locator supplies the view model and
                // its MainTableControl is already assigned.
                MaintenanceMainPageViewModel vm_main = ServiceLocator.Current.GetInstance<MaintenanceMainPageViewModel>();
                TabControl tableNB = vm_main.MainTableControl.NBTableControl;
                foreach (object tableNBItem in tableNB.Items)
                {
                    TabItem item = tableNBItem as TabItem;
                    // Items that are not TabItem are skipped, and only the first header match
                    // changes; if none match, no tab changes but the notification below still
                    // fires.
                    if (item != null && item.Header.ToString() == this.TabItemName)
                    {
                        item.IsSelected = this._isSelected;
                        break;
                    }
                }
                this.NotifyPropertyChanged("IsSelected");
            }
        }
    }
}
