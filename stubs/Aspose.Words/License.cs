// Stand-in for Aspose.Words.License (Aspose.Words is paid and not used here). SetLicense reads and
// checks nothing: the stand-in has no evaluation mode to unlock.
namespace Aspose.Words
{
    public class License
    {
        public void SetLicense(string licenseName)
        {
        }
    }
}
