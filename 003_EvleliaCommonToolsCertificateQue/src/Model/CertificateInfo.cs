/*
 * One certificate as the certificate web API returns it (JSON): catalogue fields, the product it
 * belongs to, its lessons and, in a user's lists, the user's status and pass time. Status changes
 * after loading (GetCertificateStatus) are notified to the grids.
 */
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;

namespace Evlelia.CommonTools.CertificateQuery.Model
{
    public class CertificateInfo : ObservableObject
    {
        public string SeNo { get; set; }

        public string CertificateName { get; set; }

        public string CertificateType { get; set; }

        public string LearningClaim { get; set; }

        private string _certificateStatus;

        public string CertificateStatus
        {
            get { return _certificateStatus; }
            set { Set(() => CertificateStatus, ref _certificateStatus, value); }
        }

        public string CertNo { get; set; }

        public string Publisher { get; set; }

        public string PublishTime { get; set; }

        public string PassTime { get; set; }

        public ProductInfo ProdInfo { get; set; }

        public string Description { get; set; }

        public ObservableCollection<LessonInfo> LessonList { get; set; }
    }
}
