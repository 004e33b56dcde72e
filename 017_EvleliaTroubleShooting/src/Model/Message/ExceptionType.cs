/*
 * Codes PreConditionUi raises while turning precondition items into input controls.
 */
namespace Evlelia.TroubleShooting.Model.Message
{
    public static class ExceptionType
    {
        /// <summary>前置条件脚本中没有该前置条件类型配置（参数：类型名）</summary>
        public const int ConditionItemNotExsist = EvleliaTroubleShootingErrorCode.PRECONDITION_TYPE_NOTLEDGE;
    }
}
