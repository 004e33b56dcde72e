/*
 * A singleton holding the folder name used for received logs.
 */
namespace Evlelia.Maintenance.Util
{
    public class LogReceiveConst
    {
        public static readonly LogReceiveConst Instance = new LogReceiveConst();

        public string LogPath = "LogReceive";
    }
}
