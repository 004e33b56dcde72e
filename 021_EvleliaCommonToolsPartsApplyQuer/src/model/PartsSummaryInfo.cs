/*
 * Holds one summary row of a parts request for data binding. Only RmaNo raises PropertyChanged
 * when it is set. A bound view therefore picks up changes to the other properties only when it
 * reads them again.
 */
using System.ComponentModel;

namespace Evlelia.CommonTools.PartsApplyQuery.model
{
    /// <summary>
    /// 配件服务请求主表
    /// </summary>
    public class PartsSummaryInfo : INotifyPropertyChanged
    {
        // Id即为id,lineId
        public string Id { get; set; }

        private string rmano;
        public string RmaNo
        {
            get { return rmano; }
            // The notification fires on every assignment, even when the value is unchanged.
            set { rmano = value;
            NotifyPropertyChanged("RmaNo"); }
        }
        
        // 申请的申请状态，1申请中，0驳回，大于1的数为审批中，9为完结
        public string StatuStr { get; set; }

        //状态码，待审批，审批，待发货，已发货
        public string StatuStr2 { get; set; }

        //单位
        public string ExpreeName { get; set; }

        //快递单号
        public string ExpressId { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string properName)
        {
            // With no subscribers the event is null, and the notification is skipped.
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(properName));
        }
    }
}
