/*
 * Maps the wizard's progress value to its stage: the progress bar starts at 5 and each stage adds 20
 * (stage one 5, two 25, three 45, four 65, five 85), so a value belongs to the stage whose step it has
 * reached; values below the first step give stage one, values past the last give stage five.
 */
using System;

namespace Evlelia.TroubleShooting.Util
{
    public static class ProcessStageHelper
    {
        private const double FirstStageValue = 5;
        private const double StageStep = 20;

        public static ProcessStage ValueToStage(double value)
        {
            int index = (int)Math.Floor((value - FirstStageValue) / StageStep);
            index = Math.Max((int)ProcessStage.Stage1, Math.Min((int)ProcessStage.Stage5, index));
            return (ProcessStage)index;
        }
    }
}
