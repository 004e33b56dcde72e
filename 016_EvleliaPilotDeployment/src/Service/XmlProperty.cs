/*
 * Bindable model for one XML settings entry: an operation string, a mode string and a map from
 * keys to value lists. Setters are internal and notify through ViewModelBase.Set.
 */
using GalaSoft.MvvmLight;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.PilotDeployment.Model.DataGridItemMain;
using Evlelia.PilotDeployment.Service.Interface;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace Evlelia.PilotDeployment.Service
{
    public class XmlProperty : ViewModelBase
    {
        #region Field
        private static IPilotDeploymentBusinessService _businessService;

        private string _xmlOperate = string.Empty;
        private string _xmlMode = string.Empty;
        /// <summary>
        /// Null until assigned, unlike the two strings, which start empty.
        /// </summary>
        private Dictionary<string, List<string>> _xmlValue;

        #endregion

        public XmlProperty()
        {
        }
        /// <summary>
        /// MEF constructor; it keeps the business service in a static field shared by all
        /// instances.
        /// </summary>
        [ImportingConstructor]
        public XmlProperty(INotifyService notifyService, IPilotDeploymentBusinessService businessService)
        {
            _businessService = businessService;
        }

        public string XmlOperate { get { return _xmlOperate; } internal set { Set("XmlOperate", ref _xmlOperate, value); } }
        public string XmlMode { get { return _xmlMode; } internal set { Set("XmlMode", ref _xmlMode, value); } }
        /// <summary>
        /// Set compares by reference, so editing the existing dictionary raises no change
        /// notification; assigning a new dictionary does.
        /// </summary>
        public Dictionary<string, List<string>> XmlValue { get { return _xmlValue; } internal set { Set("XmlValue", ref _xmlValue, value); } }
    }
}
