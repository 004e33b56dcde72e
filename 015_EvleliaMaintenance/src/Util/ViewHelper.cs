/*
 * Searches the WPF visual tree. FindVisualChild searches down, depth first, for the first
 * descendant of type T. FindVisualParent walks up to the nearest ancestor of type T. Both return
 * null when nothing matches.
 */
using System.Windows;
using System.Windows.Media;

namespace Evlelia.Maintenance.Util
{
   public class ViewHelper
   {
      public static T FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
      {
         if (obj != null)
         {
            var count = VisualTreeHelper.GetChildrenCount(obj);
            for (int i = 0; i < count; i++)
            {
               var child = VisualTreeHelper.GetChild(obj, i);
               // Depth first: a child's whole subtree is searched before its next sibling, so a
               // match under the first child wins over a direct match in the second child.
               if (child != null && child is T)
               {
                  return (T)child;
               }
               else
               {
                  var childOfChild = FindVisualChild<T>(child);
                  if (childOfChild != null)
                  {
                     return childOfChild;
                  }
               }
            }
         }
         return null;
      }

      public static T FindVisualParent<T>(DependencyObject child) where T : DependencyObject
      {
         DependencyObject parentObject = VisualTreeHelper.GetParent(child);

         // A null parent means the root was reached without a match.
         if (parentObject == null)
         {
            return null;
         }

         T parent = parentObject as T;
         if (parent != null)
         {
            return parent;
         }
         // Recurses one level per ancestor until a match or the root.
         return FindVisualParent<T>(parentObject);
      }
   }
}
