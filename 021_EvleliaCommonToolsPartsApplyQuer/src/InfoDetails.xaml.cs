/*
 * Shows the full record of one parts request in its own window. The constructor copies each string
 * field of the given PartsDetailInfo into the text control of the same name, and two click
 * handlers minimize or close the window.
 */
using System.Windows;
using Evlelia.CommonTools.PartsApplyQuery.model;

namespace Evlelia.CommonTools.PartsApplyQuery
{
    /// <summary>
    /// InfoDetails.xaml 的交互逻辑
    /// </summary>
    public partial class InfoDetails : Window
    {
        public InfoDetails(PartsDetailInfo details)
        {
            // This must run first, because it creates the named controls that the following
            // assignments write into.
            InitializeComponent();
            this.Id.Text = details.Id;
            this.RmaNo.Text = details.RmaNo;
            this.RequireType.Text = details.RequireType;
            this.ApplyStatus.Text = details.ApplyStatus;
            this.MaterialNum.Text = details.MaterialNum;
            this.MaterialDesc.Text = details.MaterialDesc;
            this.DeviceSerialNum.Text = details.DeviceSerialNum;
            this.AppleTime.Text = details.AppleTime;
            this.ServiceLevel.Text = details.ServiceLevel;
            this.ServiceType.Text = details.ServiceType;
            this.ApplyPersion.Text = details.ApplyPersion;
            this.RecivePersion.Text = details.RecivePersion;
            this.EndCustomer.Text = details.EndCustomer;
        }

        private void miniMize_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
