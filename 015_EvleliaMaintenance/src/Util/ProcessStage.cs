/*
 * Five ordered stages, Stage1 to Stage5, with underlying values 0 to 4.
 */
namespace Evlelia.Maintenance.Util
{

    public enum ProcessStage
    {
        Stage1,
        Stage2,
        Stage3,
        Stage4,
        Stage5,

    }
}
