/*
 * Result of a technical-announcement check of a device, stored as int in TechAnnoCheckState.
 */
namespace Evlelia.Common.Model.PublicProcess
{
    public enum CheckState_TechAnno
    {
        NotCheck = 0,
        Check_Success = 1,
        Check_Fail = 2,
        Check_Error = 3,
        Check_NoChipAnalysisInfo = 4
    }
}
