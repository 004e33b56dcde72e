/*
 * Carries a whole description through a step unseen; Results returns it unchanged, while base
 * fields stay empty.
 */
using Evlelia.TroubleShooting.Model.preContidion;

namespace Evlelia.TroubleShooting.Model.PreConditionUi
{
    /// <summary>
    /// 隐藏信息UI定义类
    /// </summary>
    public class PreConditionUiHide:PreConditionUiBase
    {
        public TransferInfo ContainedInfo { get; private set; }
        public PreConditionUiHide(TransferInfo info)
        {
            ContainedInfo = info;
        }
    }
}
