/*
 * Declares the search sources as SearchType with fixed values 0, 1 and 2, and the kinds of origin
 * an attachment website can have.
 */
using System.Windows;
using System.Windows.Controls;


using Evlelia.DocumentSearch.View;


namespace Evlelia.DocumentSearch.Model
{
    public enum SearchType
    {
        KMS = 0,
        DMP = 1,
        LMS = 2
    }
}
namespace Evlelia.DocumentSearch.Model
{
    /// <summary>
    /// 附件网站类型
    /// </summary>
    public enum DocumentWebType
    {
        //内置的
        BuiltIn,

        //用户填加的
        Custom,

        //新加的
        AddWeb
    }
}
