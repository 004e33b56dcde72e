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
        // 015 sets 4 when a device shows the analysed problem and reads 3 as not checked
        Check_NoChipAnalysisInfo = 3,
        Check_Error = 4
    }
}
