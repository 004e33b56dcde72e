/*
 * Leaf of the manufacturer tree, naming one product type and a path tied to it, with a notifying
 * selection flag. Unlike the other tree nodes, it has no children and no expansion state.
 */
using GalaSoft.MvvmLight;

namespace Evlelia.CommonTools.ConfigTranslationTool.Model
{
    public class ProductInfo : ObservableObject
    {
        private string _productType = "";
        private string _productPath = "";

        private bool _isSelected;

        public string ProductType
        {
            get { return _productType; }
            set { Set(() => ProductType, ref _productType, value); }
        }

        public string ProductPath
        {
            get { return _productPath; }
            set { Set(() => ProductPath, ref _productPath, value); }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { Set(() => IsSelected, ref _isSelected, value); }
        }
    }
}
