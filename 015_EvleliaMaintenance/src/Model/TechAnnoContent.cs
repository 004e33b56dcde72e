/*
 * Bindable view of one technical announcement: header, level, description, solution, title, KMS id
 * and link, plus visibilities for the id and the link. Values come in through the six-argument
 * constructor or the internal setters, so only this assembly can change them after construction.
 * The setters notify through MvvmLight's Set.
 */
using GalaSoft.MvvmLight;
using System.Windows;

namespace Evlelia.Maintenance.Model
{
    public class TechAnnoContent : ObservableObject
    {
        /// <summary>
        /// Left at Visibility's default, Visible, while _linkVisible starts Collapsed. So the KMS
        /// id shows and the link stays hidden unless changed.
        /// </summary>
        private Visibility _kmsIdVisible;
        /// <summary>
        /// Default header kept by the parameterless constructor. The other strings default to
        /// string.Empty, not null.
        /// </summary>
        private string _techAnnoHeader = "技术公告（1）";
        private string _techAnnoLevel = string.Empty;
        private string _techAnnoDecription = string.Empty;
        private string _techAnnoSolution = string.Empty;
        private string _techAnnoTitle = string.Empty;
        private string _techAnnoKmsId = string.Empty;
        private string _techAnnoLink = string.Empty;
        private Visibility _linkVisible = Visibility.Collapsed;

        public TechAnnoContent()
        {
        }

        /// <summary>
        /// Writes the backing fields directly, so no PropertyChanged is raised. The link and both
        /// visibilities keep their defaults, and null arguments are stored as null.
        /// </summary>
        public TechAnnoContent(string headerPara, string levelPara, string descriptionPara,
            string solutionPara, string titlePara, string kmsIdPara)
        {
            this._techAnnoHeader = headerPara;
            this._techAnnoLevel = levelPara;
            this._techAnnoDecription = descriptionPara;
            this._techAnnoSolution = solutionPara;
            this._techAnnoTitle = titlePara;
            this._techAnnoKmsId = kmsIdPara;
        }

        public string TechAnnoHeader
        {
            get { return _techAnnoHeader; }
            internal set { Set(() => this.TechAnnoHeader, ref _techAnnoHeader, value); }
        }

        public string TechAnnoLevel
        {
            get { return _techAnnoLevel; }
            internal set { Set(() => this.TechAnnoLevel, ref _techAnnoLevel, value); }
        }

        public string TechAnnoDecription
        {
            get { return _techAnnoDecription; }
            internal set { Set(() => this.TechAnnoDecription, ref _techAnnoDecription, value); }
        }

        public string TechAnnoSolution
        {
            get { return _techAnnoSolution; }
            internal set { Set(() => this.TechAnnoSolution, ref _techAnnoSolution, value); }
        }

        public string TechAnnoTitle
        {
            get { return _techAnnoTitle; }
            internal set { Set(() => this.TechAnnoTitle, ref _techAnnoTitle, value); }
        }

        public string TechAnnoKmsId
        {
            get { return _techAnnoKmsId; }
            internal set { Set(() => this.TechAnnoKmsId, ref _techAnnoKmsId, value); }
        }

        public Visibility KmsIdVisible
        {
            get { return _kmsIdVisible; }
            internal set { Set(() => this.KmsIdVisible, ref _kmsIdVisible, value); }
        }

        /// <summary>
        /// The constructor never sets the link, so it stays empty until the internal setter assigns
        /// it. LinkVisible is separate and must be changed alongside it.
        /// </summary>
        public string TechAnnoLink
        {
            get { return _techAnnoLink; }
            internal set { Set(() => this.TechAnnoLink, ref _techAnnoLink, value); }
        }

        public Visibility LinkVisible
        {
            get { return _linkVisible; }
            internal set { Set(() => this.LinkVisible, ref _linkVisible, value); }
        }
    }
}
