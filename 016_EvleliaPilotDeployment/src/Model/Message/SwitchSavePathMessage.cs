/*
 * Messenger payload sent when the configuration backup folder is changed (SetCfgSavePathView).
 */
namespace Evlelia.PilotDeployment.Model.Message
{
    public class SwitchSavePathMessage
    {
        public string SavePath { get; set; }
    }
}
