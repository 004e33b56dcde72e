/*
 * One entry of the server address drop-down: Name is an IPv4 address of this host.
 */
namespace Evlelia.CommonTools.FtpServer
{
    public class ComboxItem
    {
        public string Name { get; set; }
    }
}
