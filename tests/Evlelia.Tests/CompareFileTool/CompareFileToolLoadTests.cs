/*
 * Part 004 (CompareFileTool). The compare job (diff.exe -b, hunk parsing into StDiffLine, dropping
 * blank/'#' hunks) lives only inside MainViewModel.CompareCommand, which builds WPF FlowDocuments
 * and cannot run under Mono; so only the tool's registration with 011's toolbox is tested here.
 */
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using Evlelia.CommonTools.Compare;
using Evlelia.CommonTools.Util;
using Xunit;

namespace Evlelia.Tests.CompareFileTool
{
    public class CompareFileToolLoadTests
    {
        [Fact]
        public void ToolboxFindsCompareToolAndItsCloudSyncModule()
        {
            // The toolbox composes IToolFrame exports from the tool's exe, then takes
            // Program/Modules/Module from each tool's update info. (An AssemblyCatalog over the exe
            // needs WPF to load its other types, so the loader's type is catalogued here.)
            var catalog = new TypeCatalog(typeof(CompareFileToolLoad));
            var tool = new CompositionContainer(catalog).GetExportedValues<IToolFrame>().Single();

            Assert.Equal(BuiltInToolType.CompareFileTool, tool.GetBuiltInToolType());
            Assert.EndsWith("CompareFileTool.exe", tool.GetExeDir());
            Assert.NotNull(tool.GetUpdateInfo().SelectSingleNode("Program/Modules/Module"));
        }
    }
}
