/*
 * Plain data holder for a product type name and its series; neither property notifies, so only
 * changes inside the ObservableCollection reach bindings, and the list starts null.
 */
using System.Collections.ObjectModel;

namespace Evlelia.Maintenance.Model.ProductTypeShow
{
    public class ProductType
    {
        private string _typeName;

        public string TypeName
        {
            get { return _typeName; }
            set { _typeName = value; }
        }

        private ObservableCollection<ProductSeries> _productSeriesList; 

        public ObservableCollection<ProductSeries> ProductSeriesList
        {
            get { return _productSeriesList; }
            set { _productSeriesList = value; }
        }

    }
}
