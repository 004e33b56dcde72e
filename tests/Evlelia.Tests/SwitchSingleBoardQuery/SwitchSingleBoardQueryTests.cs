/*
 * These tests run the board query through the view model's QueryCommand, which fills
 * SingleBoardInfos for the board typed in SingleBoard. They also read the update descriptor the
 * loader gives the toolbox.
 */
using System.Linq;
using Evlelia.CommonTools.SwitchSingleBoardQuery;
using Evlelia.CommonTools.SwitchSingleBoardQuery.ViewModel;
using Xunit;

namespace Evlelia.Tests.SwitchSingleBoardQuery
{
    public class SwitchSingleBoardQueryTests
    {
        [Fact]
        public void QueryListsTheRowsOfAKnownBoardAndNoneOfAnUnknownOne()
        {
            // The board code carries spaces on both sides, and the query still finds its two rows.
            var vm = new MainViewModel { SingleBoard = " LE0MG48SC " };
            vm.QueryCommand.Execute(null);
            Assert.Equal(new[] { "ES5D00X4SA00/V200R005C00", "ES5D00G4SC00/V200R007C00" },
                vm.SingleBoardInfos.Select(i => i.ChildrenBoard + "/" + i.SupportSoftVersion));
            Assert.All(vm.SingleBoardInfos, i => Assert.Equal("S5700", i.SwitchSerial));

            // An unknown code leaves the list empty rather than keeping the earlier rows.
            vm.SingleBoard = "NO-SUCH-BOARD";
            vm.QueryCommand.Execute(null);
            Assert.Empty(vm.SingleBoardInfos);
        }

        [Fact]
        public void LoaderHandsTheToolboxItsUpdateModule()
        {
            // The XPath walks the descriptor down to the module's Name element.
            var module = new SwitchSingleBoardLoad().GetUpdateInfo().SelectSingleNode("Program/Modules/Module/Name");
            Assert.Equal("SwitchSingleBoardQuery.exe", module.InnerText);
        }
    }
}
