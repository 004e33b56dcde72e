/*
 * TextBox used from XAML (001 ActivateView); the views set no extra properties on it.
 */
using System.Windows.Controls;

namespace Evlelia.Common.Control
{
    public class TextBoxWithIcon : TextBox
    {
    }
}
