/*
 * Walks the WPF visual tree depth first to find a descendant of type T with the given Name,
 * checking each child before looking inside it.
 */
using System.Windows;
using System.Windows.Media;

namespace Evlelia.CommonTools.MessageFormatQuery.Util
{
    /// <summary>
    /// 可视树辅助类
    /// </summary>
    internal class ViewHelper
    {
        /// <summary>
        /// 在可视树中查找指定名称、指定类型的子元素（深度优先），未找到返回null
        /// </summary>
        public static T FindVisualChild<T>(DependencyObject parent, string name) where T : FrameworkElement
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child is T element && element.Name == name)
                {
                    return element;
                }
                // The search descends into a child before trying its later siblings, so a deep
                // match in an earlier child is returned first.
                T found = FindVisualChild<T>(child, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
