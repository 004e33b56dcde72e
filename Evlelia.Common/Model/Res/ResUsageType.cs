/*
 * What a module holds a resource for. It is kept with the hold for the modules' own use; any hold
 * of a resource keeps every other owner out of it until DeleteRes (see IResService).
 */
namespace Evlelia.Common.Model.Res
{
    public enum ResUsageType
    {
        Normal = 0,
        Permanent,
        Temporary,
        Exclusion,
        MutualExclusive,
        SINGLE,
        SHARE,
        Dependent,
        Read,
        Update,
        Login,
        Loading,
        Recent,
        Operation,
        OtherOption,
        Other,
        AllOps,
        AccessDevice,
        Analysis,
        Maintenance,
        Manual,
        BizCfgBackup,
        ComResUsage,
        CommunicationResUsage,
        TechAnnoCheck,
        TechAnnoSearch,
        TroubleShooting,
        日志接收,
    }
}
