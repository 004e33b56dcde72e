/*
 * Window that shows an enlarged picture, owned by the application's main window.
 */
using System.Windows;
using System.Windows.Controls;

namespace Evlelia.CloudChart.View
{
    /// <summary>
    /// Interaction logic for ShowImageWindow.xaml
    /// </summary>
    public partial class ShowImageWindow : Window
    {
        public ShowImageWindow()
        {
            InitializeComponent();

            Owner = Application.Current.MainWindow;
        }

        public Image BigImage
        {
            get
            {
                return Image;
            }
            set
            {
                // The setter copies only the given image's source into this window's own Image
                // element.
                Image.Source = value.Source;
            }
        }
        
    }
}
