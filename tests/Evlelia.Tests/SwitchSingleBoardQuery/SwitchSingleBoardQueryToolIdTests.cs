using Evlelia.CommonTools.Service;
using Evlelia.CommonTools.SwitchSingleBoardQuery;
using Xunit;

namespace Evlelia.Tests.SwitchSingleBoardQuery
{
    // The tool records its use under the ID 011's tool_dic.xml gives the name it shows in the toolbox.
    public class SwitchSingleBoardQueryToolIdTests
    {
        [Fact]
        public void UsageRecordFindsTheToolsId()
        {
            Assert.Equal("11", new ToolRecordService().GetToolID(new SwitchSingleBoardLoad().GetToolName()));
        }
    }
}
