#region


#endregion

namespace Evlelia.TroubleShooting.Scripts.Util
{
    /// <summary>
    /// The evlelia trouble shooting scripts error code.
    /// </summary>
    internal class EvleliaTroubleShootingScriptsErrorCode
    {
        #region [成员]

        /// <summary>
        /// The trouble shooting scripts cloud sync error.
        /// </summary>
        public const int TROUBLE_SHOOTING_SCRIPTS_CLOUND_SYNC_ERROR = 200030001;

        /// <summary>
        /// The trouble shooting scripts name.
        /// </summary>
        public const int TROUBLE_SHOOTING_SCRIPTS_NAME = 200030002;
        #endregion
    }
}
