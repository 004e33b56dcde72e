/*
 * Policy merge tab (PolicyMergeViewModel). The conditions ticked under the chosen kind of merge go to the
 * view model as the "StartMessageUnion" message it reads in StartMergeCommand: item 0 the service-group
 * conditions, item 1 the address-group ones, "请选择一个或多个策略" for a kind with none.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;

namespace Evlelia.Maintenance.View
{
    public partial class PolicyMergeView : UserControl
    {
        private const string NoneChosen = "请选择一个或多个策略";

        public PolicyMergeView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            SendUnion();
        }

        private void Union_Changed(object sender, RoutedEventArgs e)
        {
            if (ServicePanel != null && AddressPanel != null)
            {
                SendUnion();
            }
        }

        private void SendUnion()
        {
            string[] service = RbService.IsChecked == true ? Ticked(ServicePanel) : new string[0];
            string[] address = RbAddress.IsChecked == true ? Ticked(AddressPanel) : new string[0];
            Messenger.Default.Send(new List<string[]>
            {
                service.Length > 0 ? service : new[] { NoneChosen },
                address.Length > 0 ? address : new[] { NoneChosen }
            }, "StartMessageUnion");
        }

        private static string[] Ticked(Panel panel)
        {
            return panel.Children.OfType<CheckBox>().Where(c => c.IsChecked == true).Select(c => c.Content.ToString()).ToArray();
        }
    }
}
