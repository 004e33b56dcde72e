/*
 * FindAncestor: from a clicked element up the visual tree to the first T (a DataGridRow, a
 * TreeViewItem); null when an element of type stopAt (the grid, the tree) or the top is reached first.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace Evlelia.Common.Utils
{
    public static class UiTools
    {
        public static T FindAncestor<T>(DependencyObject d, Type stopAt) where T : DependencyObject
        {
            while (d != null)
            {
                var t = d as T;
                if (t != null)
                {
                    return t;
                }
                if (stopAt != null && stopAt.IsInstanceOfType(d))
                {
                    return null;
                }
                d = (d is Visual || d is System.Windows.Media.Media3D.Visual3D)
                    ? VisualTreeHelper.GetParent(d)
                    : LogicalTreeHelper.GetParent(d);
            }
            return null;
        }
    }
}
