using System.Windows;
using Evlelia.CommonTools.SwitchSingleBoardQuery.ViewModel;

namespace Evlelia.CommonTools.SwitchSingleBoardQuery
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            DataContext = new MainViewModel();
        }
    }
}
