/*
 * Wraps one PreConditionUi reference in a message object that is set only by its constructor; the
 * private setter means receivers read the exact screen instance the sender passed.
 */
#region using Reference

using System.Windows;
using Evlelia.Common.Model;
using Evlelia.TroubleShooting.Model.PreConditionUi;
using Evlelia.TroubleShooting.ViewModel;
using log4net;
using Microsoft.Practices.ServiceLocation;

#endregion

namespace Evlelia.TroubleShooting.Model.Message
{
    public class PcUiConfirmedMessage
    {
        public PcUiConfirmedMessage(PreConditionUi.PreConditionUi pcUi)
        {
            this.PcUi = pcUi;
        }
        public PreConditionUi.PreConditionUi PcUi { get; private set; }
    }
}
