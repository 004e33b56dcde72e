/*
 * Messenger (GalaSoft.MvvmLight.Messaging) payloads exchanged between the shell and the modules.
 */
using Evlelia.Common.Model.DbMap;

namespace Evlelia.Common.Model.Message
{
    /// <summary>A module asks the shell to make targetArea the current work site (reason is for the log).</summary>
    public class RequestSwitchAreaMessage
    {
        public RequestSwitchAreaMessage(Node targetArea, string reason)
        {
            TargetArea = targetArea;
            Reason = reason;
        }

        public Node TargetArea { get; private set; }
        public string Reason { get; private set; }
    }

    /// <summary>The current work site has changed to targetNode.</summary>
    public class SwitchAreaMessage
    {
        public SwitchAreaMessage(Node targetNode)
        {
            TargetNode = targetNode;
        }

        public Node TargetNode { get; private set; }
    }

    /// <summary>The children of targetNode have changed.</summary>
    public class UpdateNodeChildrenMessage
    {
        public UpdateNodeChildrenMessage(Node targetNode)
        {
            TargetNode = targetNode;
        }

        public Node TargetNode { get; private set; }
    }

    /// <summary>The skin has been switched to type.</summary>
    public class SwitchSkinMessage
    {
        public SwitchSkinMessage(SkinType type)
        {
            Type = type;
        }

        public SkinType Type { get; private set; }
    }

    /// <summary>A module asks the shell to show the module whose IBusinessLoad.GetBusinessIdentifyTag() is identifyTag.</summary>
    public class ModuleActivateRequestMessage
    {
        public ModuleActivateRequestMessage(object identifyTag)
        {
            IdentifyTag = identifyTag;
        }

        public object IdentifyTag { get; private set; }
    }

    /// <summary>Asks the shell to show the module of the given page type.</summary>
    public class ModuleActivateRequestMessageEx
    {
        public ModuleActivateRequestMessageEx(ModulePageType type)
        {
            Type = type;
        }

        public ModulePageType Type { get; private set; }
    }

    public static class ServiceType
    {
        /// <summary>The services of Evlelia.Common (CommonServiceRegister).</summary>
        public const string CommonService = "CommonService";
    }

    /// <summary>The services of type (a ServiceType value) are registered in the service locator.</summary>
    public class ServiceRegisteredMessage
    {
        public ServiceRegisteredMessage(string type)
        {
            Type = type;
        }

        public string Type { get; private set; }
    }

    public class IsAnimationEnabledMessage
    {
        public IsAnimationEnabledMessage(bool isEnabled)
        {
            IsEnabled = isEnabled;
        }

        public bool IsEnabled { get; private set; }
    }

    public class IsSoundEnabledMessage
    {
        public IsSoundEnabledMessage(bool isEnable)
        {
            IsEnable = isEnable;
        }

        public bool IsEnable { get; private set; }
    }

    public class IsShowHomeViewMessage
    {
        public IsShowHomeViewMessage(bool isShowHomeView)
        {
            IsShowHomeView = isShowHomeView;
        }

        public bool IsShowHomeView { get; private set; }
    }

    /// <summary>Carries a window of the maintenance module (Tag) to its view model.</summary>
    public class ManWindowSendMessage
    {
        public ManWindowSendMessage(object tag)
        {
            Tag = tag;
        }

        public object Tag { get; private set; }
    }

    /// <summary>Carries the iMC inspection view (Tag) to its view model.</summary>
    public class IMCManWindowSendMessage
    {
        public IMCManWindowSendMessage(object tag)
        {
            Tag = tag;
        }

        public object Tag { get; private set; }
    }

    /// <summary>The document-search module has been activated.</summary>
    public class DocumentSearchActivateRequestMessage
    {
    }

    /// <summary>The rail-transit tab of the maintenance module has been requested.</summary>
    public class TrackTrafficActivateRequestMessage
    {
    }

    /// <summary>The server-inspection tab of the maintenance module has been requested.</summary>
    public class ServerInspectionRequestMessage
    {
    }
}
