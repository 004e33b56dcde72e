/*
 * Pairs the IP of the device that sent a log with the log text, as plain properties that raise no
 * change notification.
 */
namespace Evlelia.Maintenance.Model
{
    public class ReceiveLog
    {
        private string _ip; //发送接受Log的设备IP

        public string Ip
        {
            get { return _ip; }
            set { _ip = value; }
        }

        private string _log; //日志Log

        public string Log
        {
            get { return _log; }
            set { _log = value; }
        }
    }
}
