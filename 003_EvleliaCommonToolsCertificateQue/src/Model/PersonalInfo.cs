/*
 * A user's profile and personal certificate lists as the certificate web API returns them (JSON);
 * the searches replace the two lists, which the personal tabs' grids show.
 */
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;

namespace Evlelia.CommonTools.CertificateQuery.Model
{
    public class PersonalInfo : ObservableObject
    {
        public string AccountName { get; set; }

        public string WorkNum { get; set; }

        public string PrimaryDp { get; set; }

        public string SecondaryDp { get; set; }

        public string TertiaryDp { get; set; }

        private ObservableCollection<CertificateInfo> _obtainedCert = new ObservableCollection<CertificateInfo>();

        public ObservableCollection<CertificateInfo> ObtainedCert
        {
            get { return _obtainedCert; }
            set { Set(() => ObtainedCert, ref _obtainedCert, value); }
        }

        private ObservableCollection<CertificateInfo> _learningCert = new ObservableCollection<CertificateInfo>();

        public ObservableCollection<CertificateInfo> LearningCert
        {
            get { return _learningCert; }
            set { Set(() => LearningCert, ref _learningCert, value); }
        }
    }
}
