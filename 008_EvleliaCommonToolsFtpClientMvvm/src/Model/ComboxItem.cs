/*
 * One entry of a path or host drop-down: Name is the path or host text, Value the drive number
 * InitComboxList gives local drives (1, 2, ...).
 */
namespace Evlelia.CommonTools.FtpClientMvvm.Model
{
    public class ComboxItem
    {
        public string Name { get; set; }

        public int Value { get; set; }
    }
}
