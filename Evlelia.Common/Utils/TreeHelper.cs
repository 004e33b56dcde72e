/*
 * Visual tree helper: GetParent walks up from an element (e.g. a clicked visual) to the first
 * ancestor of type T (010 CloudChartMainPageViewModel, 017 ScriptManageViewModel).
 */
using System.Windows;
using System.Windows.Media;

namespace Evlelia.Common.Utils
{
    public static class TreeHelper
    {
        public static T GetParent<T>(DependencyObject d) where T : DependencyObject
        {
            while (d != null && !(d is T))
            {
                d = (d is Visual || d is System.Windows.Media.Media3D.Visual3D)
                    ? VisualTreeHelper.GetParent(d)
                    : LogicalTreeHelper.GetParent(d);
            }
            return d as T;
        }
    }
}
