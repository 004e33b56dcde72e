/*
 * Top node of the manufacturer tree, holding a manufacturer's name, its ProductInfo children, and
 * the selection and expansion flags a tree view binds to. Nodes start expanded, and setters raise
 * PropertyChanged only when a value changes.
 */
using GalaSoft.MvvmLight ;
using System.Collections.ObjectModel ;

namespace Evlelia.CommonTools.ConfigTranslationTool.Model
{
    public class ManufacturerInfo : ObservableObject
    {
        private string _manufacturerName = "" ;
        private bool _isExpanded = true ;
        private bool _isSelected = false ;

        public string ManufacturerName
        {
            get { return _manufacturerName ; }
            set { Set ( ( ) => ManufacturerName , ref _manufacturerName , value ) ; }
        }

        public bool IsSelected
        {
            get { return _isSelected ; }
            set { Set ( "IsSelected" , ref _isSelected , value ) ; }
        }

        public bool IsExpanded
        {
            get { return _isExpanded ; }
            set { Set ( "IsExpanded" , ref _isExpanded , value ) ; }
        }

        /// <summary>
        /// This collection is null until assigned, and replacing the whole collection notifies no
        /// view.
        /// </summary>
        public ObservableCollection<ProductInfo> Children { get; set; }
    }
}
