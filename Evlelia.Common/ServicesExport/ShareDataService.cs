/*
 * IShareDataService. The values are kept once per process (static), because the service is had
 * in several ways (service locator, MEF, `new`): every instance sees the same work site.
 * The current work site follows SwitchAreaMessage from the first use of the class or from
 * CommonServices.Register on. Until set, GlobalNode is the area tree NodeService loads from the
 * local database and the current work site its default area.
 */
using System.ComponentModel.Composition;
using Evlelia.Common.Model.DbMap;
using Evlelia.Common.Model.Message;
using Evlelia.Common.Services;
using Evlelia.Common.ServicesExport.Interface;
using GalaSoft.MvvmLight.Messaging;

namespace Evlelia.Common.ServicesExport
{
    [Export(typeof(IShareDataService))]
    public class ShareDataService : IShareDataService
    {
        private static readonly object Recipient = new object();
        private static Node _curAreaNode;
        private static Node _globalNode;

        static ShareDataService()
        {
            Messenger.Default.Register<SwitchAreaMessage>(Recipient, m => _curAreaNode = m.TargetNode);
        }

        /// <summary>Starts following SwitchAreaMessage (runs the static constructor once); called at registration.</summary>
        public static void TrackArea()
        {
        }

        public Node CurAreaNode
        {
            get { return _curAreaNode ?? (_curAreaNode = new NodeService().DefaultAreaNode); }
            set { _curAreaNode = value; }
        }

        public Node GlobalNode
        {
            get { return _globalNode ?? (_globalNode = new NodeService().GlobalNode); }
            set { _globalNode = value; }
        }
    }
}
