/*
 * Plain data holder for one product series name and its model list text; it raises no change
 * notifications, so edits after binding are not shown.
 */
namespace Evlelia.Maintenance.Model.ProductTypeShow
{
    public class ProductSeries
    {
        private string _seriesName;

        public string SeriesName
        {
            get { return _seriesName; }
            set { _seriesName = value; }
        }

        private string _modelList;

        public string ModelList
        {
            get { return _modelList; }
            set { _modelList = value; }
        }

    }
}
