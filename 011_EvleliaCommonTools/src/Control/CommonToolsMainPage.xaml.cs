/*
 * The toolbox page CommonToolsLoad hands to the host; its view model comes from CommonToolsVmLocator.
 */
namespace Evlelia.CommonTools.Control
{
    public partial class CommonToolsMainPage
    {
        public CommonToolsMainPage()
        {
            InitializeComponent();
        }
    }
}
