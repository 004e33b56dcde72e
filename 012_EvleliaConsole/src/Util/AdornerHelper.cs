/*
 * Blurs the main window while one of the console's dialogs (file dialogs of the script editor)
 * is open, and takes the blur away again.
 */
using System.Windows;
using System.Windows.Media.Effects;

namespace Evlelia.Console.Util
{
    public class AdornerHelper
    {
        private UIElement _blurred;

        public void ShowPopBlur()
        {
            var window = Application.Current == null ? null : Application.Current.MainWindow;
            var content = window == null ? null : window.Content as UIElement;
            if (content != null)
            {
                content.Effect = new BlurEffect { Radius = 4 };
                _blurred = content;
            }
        }

        public void HidePopupBlur()
        {
            if (_blurred != null)
            {
                _blurred.Effect = null;
                _blurred = null;
            }
        }
    }
}
