/*
 * Level of a node in the product tree: the root (all groups), a product group, a product line and
 * a product series.
 */
namespace Evlelia.CommonTools.CertificateQuery.Model.ProductTree
{
    public enum ProductTreeType
    {
        RootNode,
        SubNode,
        ThirNode,
        TerminalNode
    }
}
