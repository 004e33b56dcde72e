/*
 * Direction of a queued transfer (FileInformation.UpOrDownload).
 */
namespace Evlelia.CommonTools.FtpClientMvvm.Model
{
    public enum HandleType
    {
        Upload,
        Download
    }
}
