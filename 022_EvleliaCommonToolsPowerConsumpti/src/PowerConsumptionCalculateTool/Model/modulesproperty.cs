/*
 * Holds one hardware module's values for display in a bound view. Every property setter stores its
 * value and then raises PropertyChanged with the property's name, so a WPF binding refreshes that
 * field. Power, quantity, weight and totals are all kept as plain strings, and the class never
 * computes a total from the per-module values and the quantity. Three observable collections hold
 * child modules, one per device family, so an instance can be a parent row whose children are more
 * instances of the same class.
 */
using Evlelia.CommonTools;



using System.Collections.ObjectModel;

using System.ComponentModel;






namespace PowerConsumptionCalculateTool.Model

{
    public class ModulesProperty : INotifyPropertyChanged

    {

        private string _moduleName;

        private string _moduleType;

        /// <summary>
        /// Backs IsExpand. Like every setter here, its setter raises the change event even when the
        /// new value equals the old one.
        /// </summary>
        private bool _isExpand;

        private string _moduleMaxmumPower;

        private string _moduleTypicalPower;

        private string _configurationQuantity;

        private string _moduleMaxmumTotalPower;

        private string _moduleTypicalTotalPower;

        private string _totalWeight;

        private string _moduleWeight;



        public string ModuleName

        {

            get { return _moduleName; }

            set { _moduleName = value; OnPropertyChanged("ModuleName"); }

        }

        public string ModuleType

        {

            get { return _moduleType; }

            set { _moduleType = value; OnPropertyChanged("ModuleType"); }
        }

        public bool IsExpand

        {

            get { return _isExpand; }

            set { _isExpand = value; OnPropertyChanged("IsExpand"); }
        }

        /// <summary>
        /// Starts as an empty collection, so reading ModuleNameList gives a usable list until a
        /// setter assigns something else.
        /// </summary>
        private ObservableCollection<string> _moduleNameList = new ObservableCollection<string>();

        public ObservableCollection<string> ModuleNameList

        {

            get { return _moduleNameList; }

            // Swapping the whole collection notifies through PropertyChanged. Adding or removing
            // items notifies only through the collection's own CollectionChanged event.
            set { _moduleNameList = value; OnPropertyChanged("ModuleNameList"); }

        }

        /// <summary>
        /// This backing field is public as well as the property. Assigning the field directly skips
        /// OnPropertyChanged, so a bound view is not told of the new list.
        /// </summary>
        public ObservableCollection<ModulesProperty> _deviceS12500XFDataList1 = new ObservableCollection<ModulesProperty>();

        public ObservableCollection<ModulesProperty> DeviceS12500XFDataList1

        {

            get { return _deviceS12500XFDataList1; }

            set { _deviceS12500XFDataList1 = value; OnPropertyChanged("DeviceS12500XFDataList1"); }
        }

        public ObservableCollection<ModulesProperty> _deviceS9500EDataList1 = new ObservableCollection<ModulesProperty>();

        public ObservableCollection<ModulesProperty> DeviceS9500EDataList1

        {

            get { return _deviceS9500EDataList1; }

            set { _deviceS9500EDataList1 = value; OnPropertyChanged("DeviceS9500EDataList1"); }
        }

        public ObservableCollection<ModulesProperty> _deviceS12500DataList1 = new ObservableCollection<ModulesProperty>();

        public ObservableCollection<ModulesProperty> DeviceS12500DataList1

        {

            get { return _deviceS12500DataList1; }

            set { _deviceS12500DataList1 = value; OnPropertyChanged("DeviceS12500DataList1"); }
        }

        /// <summary>
        /// The value is stored exactly as given, with no parsing or range check.
        /// </summary>
        public string ModuleMaxmumPower

        {

            get { return _moduleMaxmumPower; }

            set 
            {
                _moduleMaxmumPower = value;
                OnPropertyChanged("ModuleMaxmumPower");
            }

        }
        public string ModuleTypicalPower

        {

            get { return _moduleTypicalPower; }

            set { _moduleTypicalPower = value; 
            OnPropertyChanged("ModuleTypicalPower"); 
            }

        }
    
        public  string ConfigurationQuantity

        {

            get { return _configurationQuantity; }

            set { _configurationQuantity = value;
            OnPropertyChanged("ConfigurationQuantity"); }

        }
 
        /// <summary>
        /// Never derived here. Setting ConfigurationQuantity to "3" leaves this value as it was.
        /// </summary>
        public  string ModuleMaxmumTotalPower

        {

            get { return _moduleMaxmumTotalPower; }

            set { _moduleMaxmumTotalPower = value;
            OnPropertyChanged("ModuleMaxmumTotalPower"); }

        }
      
        public  string ModuleTypicalTotalPower

        {

            get { return _moduleTypicalTotalPower; }

            set { _moduleTypicalTotalPower = value;
            OnPropertyChanged("ModuleTypicalTotalPower"); }

        }

        public string TotalWeight

        {

            get { return _totalWeight; }

            set { _totalWeight = value;
            OnPropertyChanged("TotalWeight"); 
            }

        }
        public  string ModuleWeight

        {

            get { return _moduleWeight; }

            set { _moduleWeight = value;
            OnPropertyChanged("ModuleWeight"); }

        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged only when a handler is subscribed. The name must match the
        /// property's name exactly, because bindings find the property by this string.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }

}
