using Evlelia.CommonTools.Service;
using Xunit;

namespace Evlelia.Tests.CommonTools
{
    // A tool records its use under the ID the embedded tool_dic.xml gives its name.
    public class ToolRecordServiceTests
    {
        [Fact]
        public void GetToolID_MapsRecordedNameToId_AndUnknownNameToEmpty()
        {
            var service = new ToolRecordService();

            Assert.Equal("2", service.GetToolID("FTP服务器"));
            Assert.Equal("10", service.GetToolID("PON链路预算工具"));
            Assert.Equal(string.Empty, service.GetToolID("ftp服务器"));
        }
    }
}
