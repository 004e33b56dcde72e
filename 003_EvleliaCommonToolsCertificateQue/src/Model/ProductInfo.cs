/*
 * Product a certificate belongs to: group, line, series and the products (';'-separated).
 */
namespace Evlelia.CommonTools.CertificateQuery.Model
{
    public class ProductInfo
    {
        public string ProductGroup { get; set; }

        public string ProductLine { get; set; }

        public string ProductSeries { get; set; }

        public string Products { get; set; }
    }
}
