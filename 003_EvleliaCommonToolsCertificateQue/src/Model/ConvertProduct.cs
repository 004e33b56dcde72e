/*
 * One row of the certificate web API's product list (GetAllProducts): group (team), line and series
 * names, from which MainViewModel.SetProductTreeData builds the product tree.
 */
namespace Evlelia.CommonTools.CertificateQuery.Model
{
    public class ConvertProduct
    {
        public string name_team { get; set; }

        public string name_line { get; set; }

        public string name_series { get; set; }
    }
}
