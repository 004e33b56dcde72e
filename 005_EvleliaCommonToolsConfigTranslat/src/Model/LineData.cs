/*
 * Plain record of one numbered line of text and whether it was modified.
 */
namespace Evlelia.CommonTools.ConfigTranslationTool.Model
{
    public class LineData
    {
        public int LineNum { get; set; }
        public string LineContent { get; set; }
        public bool IsModified { get; set; }
    }
}
