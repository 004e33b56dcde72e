/*
 * Observable list box item: a display name plus optional references to a category, a subcategory
 * and a diagram, each raising PropertyChanged through MVVM Light's Set only when its value
 * changes.
 */
using Evlelia.CloudChart.Model;
using GalaSoft.MvvmLight;

namespace Evlelia.CloudChart.Model
{
    public class ListBoxModel : ObservableObject
    {
        private CloudChartType _cloudChartType;

        public CloudChartType CloudChartType
        {
            get { return _cloudChartType; }
            set { Set(() => this.CloudChartType, ref _cloudChartType, value); }
        }
        private CloudChartSubType _cloudChartSubType;

        public CloudChartSubType CloudChartSubType
        {
            get { return _cloudChartSubType; }
            set { Set(() => this.CloudChartSubType, ref _cloudChartSubType, value); }
        }
        private CloudChartDetail _cloudChartDetail;

        public CloudChartDetail CloudChartDetail
        {
            get { return _cloudChartDetail; }
            set { Set(() => this.CloudChartDetail, ref _cloudChartDetail, value); }
        }
        private string _name;

        public string Name
        {
            get { return _name; }
            set { Set(()=>Name, ref _name, value); }
        }

        /// <summary>
        /// Only Name is set here; the three model references stay null until assigned, so readers
        /// must allow for that.
        /// </summary>
        public ListBoxModel(string name)
        {
            this.Name = name;
        }
    }

}
