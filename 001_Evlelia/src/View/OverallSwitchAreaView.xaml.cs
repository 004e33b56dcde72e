/*
 * Holds the list of work sites under the global node and guards every change of the selected site
 * with a resource probe. Sites are loaded from the node service's tree when the view is built (the
 * tree may have been loaded before, and its loading sends no message) and again whenever a
 * node-children update targets the global node. A selection change, whether made by the user or by
 * a switch request message, is checked by CanSwitchArea and then either rolled back with an error
 * or announced as a SwitchAreaMessage. The resource and notify services are shared statics, filled
 * in only once a common-service registration message arrives.
 */
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Extensions;
using Evlelia.Common.Model.Message;
using Evlelia.Common.Services.Inerfaces;
using log4net;
using Microsoft.Practices.ServiceLocation;

namespace Evlelia.View
{
    /// <summary>
    /// OverallSwitchAreaView.xaml 的交互逻辑
    /// </summary>
    public partial class OverallSwitchAreaView : UserControl
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(OverallSwitchAreaView));

        /// <summary>
        /// Static, so shared by all instances; until the registration message sets it,
        /// CanSwitchArea returns false and every switch is refused.
        /// </summary>
        static IResService _resService;
        static INotifyService _notifyService;
        
        public OverallSwitchAreaView()
        {
            Messenger.Default.Register<ServiceRegisteredMessage>(this, false, m =>
            {
                if (m.Type == ServiceType.CommonService)
                {
                    _resService = ServiceLocator.Current.GetInstance<IResService>();
                    _notifyService = ServiceLocator.Current.GetInstance<INotifyService>();
                }
            });

            Messenger.Default.Register<UpdateNodeChildrenMessage>(this, false, m =>
            {
                if (m.TargetNode.NodeType == NodeType.Global)
                {
                    ReloadArea(m.TargetNode);
                }
            }
            );

            Messenger.Default.Register<RequestSwitchAreaMessage>(this, false, m =>
            {
                // Rejects a null or non-site target, one not in the list, or the site already
                // selected, showing an error when the notify service is present.
                if (m.TargetArea == null ||
                    m.TargetArea.NodeType != NodeType.Area ||
                    !_areasComboBox.Items.Contains(m.TargetArea) ||
                    _areasComboBox.SelectedItem == m.TargetArea)
                {
                    if (_notifyService != null)
                    {
                        _notifyService.ShowError("请求切换的局点无效！", "错误");
                    }
                    return;
                }
                if (_notifyService != null && _notifyService.ShowConfirm("该操作需要在工作局点下才能生效，是否将当前局点切换为工作局点？",
                    "请确认"))
                {
                    // 判断能否切换
                    string errMsg = string.Empty;
                    if (!CanSwitchArea((Node)_areasComboBox.SelectedItem, m.TargetArea, out errMsg))
                    {
                        _notifyService.ShowError(string.Format("切换局点失败，原因：{0}", errMsg), "错误");
                        return;
                    }
                    // Setting SelectedItem raises SelectionChanged, which runs the resource check
                    // again before SwitchAreaMessage is sent.
                    _areasComboBox.SelectedItem = m.TargetArea;
                }
            }
            );

            // The message handlers are registered before the combo box exists, but they only touch
            // it when a message arrives.
            InitializeComponent();

            _areasComboBox.SelectionChanged += AreasComboBoxOnSelectionChanged;
            ReloadArea(ServiceLocator.Current.GetInstance<INodeService>().GlobalNode);
        }

        private void AreasComboBoxOnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A missing side counts as index 0, so the first selection made by ReloadArea (nothing
            // removed, item 0 added) gives 0 and 0 and sends no message.
            int oldIndex = e.RemovedItems.Count == 0 ? 0 : _areasComboBox.Items.IndexOf(e.RemovedItems[0]);
            int index = e.AddedItems.Count == 0 ? 0 : _areasComboBox.Items.IndexOf(e.AddedItems[0]);
            if (oldIndex != index && e.AddedItems.Count != 0)
            {
                // 切换预检查
                var selectedArea = e.AddedItems[0] as Node;
                bool canSwitch = false;
                string errMsg = string.Empty;
                if (e.RemovedItems.Count != 0)
                {
                    var unSelectedArea = e.RemovedItems[0] as Node;
                    canSwitch = CanSwitchArea(unSelectedArea, selectedArea, out errMsg);
                }
                else
                {
                    canSwitch = true;
                }
                if (!canSwitch)
                {
                    // 回退
                    _areasComboBox.SelectionChanged -= AreasComboBoxOnSelectionChanged;
                    _areasComboBox.SelectedIndex = oldIndex;
                    _areasComboBox.SelectionChanged += AreasComboBoxOnSelectionChanged;
                    Lgr.Error(errMsg);
                    if (_notifyService != null)
                    {
                        _notifyService.ShowError(errMsg, "错误");
                    }
                }
                else
                {
                    Messenger.Default.Send(new SwitchAreaMessage(selectedArea));
                }
            }
        }

        /// <summary>
        /// 返回是否能够切换到目标局点
        /// </summary>
        /// <param name="oldNode"></param>
        /// <param name="newNode"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        bool CanSwitchArea(Node oldNode, Node newNode, out string errMsg)
        {
            // Adds the resources built from oldNode under a throwaway owner only to see whether
            // TryAddRess accepts them, then deletes them by that owner, so nothing stays held
            // after the check.
            errMsg = string.Empty;
            if (_resService == null) return false;
            var tmpOwner = new object();
            var ret = _resService.TryAddRess(oldNode.DevRess(tmpOwner, "切换局点"), out errMsg);
            _resService.DeleteRes(tmpOwner);
            return ret;
        }

        bool CanSwitchArea(Node node, out string errMsg)
        {
            errMsg = string.Empty;
            if (_resService == null) return false;
            var tmpOwner = new object();
            var ret = _resService.TryAddRess(node.DevRess(tmpOwner, "切换局点"), out errMsg);
            _resService.DeleteRes(tmpOwner);
            return ret;
        }

        void ReloadArea(Node global)
        {
            // Replacing ItemsSource can leave no selection; then the first site is picked, which
            // raises SelectionChanged with no removed item.
            _areasComboBox.ItemsSource = global.ChildNodesReadonly;
            if (_areasComboBox.SelectedIndex == -1)
            {
                if (_areasComboBox.Items.Count != 0)
                {
                    _areasComboBox.SelectedIndex = 0;
                }
            }
        }
    }
}
