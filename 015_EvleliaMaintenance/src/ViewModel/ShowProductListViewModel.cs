/*
 * Builds the product list once, in the constructor, from the XML resource embedded in this
 * assembly. Each series element becomes one ProductType with a single ProductSeries of the same
 * name, whose ModelList joins the type attributes of that series' child elements.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Xml;
using GalaSoft.MvvmLight;
using Evlelia.Maintenance.Model.ProductTypeShow;

namespace Evlelia.Maintenance.ViewModel
{
    /// <summary>
    /// The product list of the diagnostic analysis: one entry per series of the embedded
    /// SupportDeviceList.xml (zalmetixDevices/series[@name]/*[@type]), the same file SupportDeviceCheck reads.
    /// </summary>
    public class ShowProductListViewModel : ViewModelBase
    {
        public ShowProductListViewModel()
        {
            ProductTypeList = new ObservableCollection<ProductType>();
            XmlDocument doc = new XmlDocument();
            // With no resolver, the loader fetches no external DTD or entity that the file might
            // reference.
            doc.XmlResolver = null;
            using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Evlelia.Maintenance.Resources.Document.SupportDeviceList.xml"))
            {
                if (stream == null)
                {
                    // A missing resource leaves ProductTypeList empty instead of failing the
                    // constructor.
                    return;
                }
                doc.Load(stream);
            }
            foreach (XmlNode series in doc.SelectNodes("zalmetixDevices/series"))
            {
                string name = series.Attributes["name"].Value;
                // Only element children count, so comments and text inside a series are skipped,
                // and a child without a type attribute adds an empty string. For example, children
                // typed a1 and a2 give the ModelList "a1, a2".
                List<string> models = series.ChildNodes.OfType<XmlElement>().Select(e => e.GetAttribute("type")).ToList();
                ProductTypeList.Add(new ProductType
                {
                    TypeName = name,
                    ProductSeriesList = new ObservableCollection<ProductSeries> { new ProductSeries { SeriesName = name, ModelList = string.Join(", ", models) } }
                });
            }
        }

        public ObservableCollection<ProductType> ProductTypeList { get; private set; }
    }
}
