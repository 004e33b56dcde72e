/*
 * Finds every case-insensitive, literal occurrence of a search term in WPF text content and
 * returns each match as a TextRange that callers can format to highlight it. It also has helpers
 * that walk the visual tree. The term is kept in a static field, so SearchText must be called
 * before the single-argument overloads, and every caller in the process shares that value. Each
 * finder steps through the content one context position at a time, runs the regex on each text
 * run, and turns match offsets back into TextPointers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Evlelia.DocumentSearch.Model
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Media;

    public static class ChangeTextColor
    {
        public static List<TextRange> FindAllMatchedTextRanges(TextBlock control)
        {
            var highlightedRanges = new List<TextRange>();
            List<TextRange> textRangeList = new List<TextRange>();
            List<String> highlightKeyWord = new List<String>();
            // Trims the stored term and searches from the start of the TextBlock's inline content.
            return FindAllMatchedTextRanges(control.ContentStart, searchText.Trim());
        }

        /// <summary>
        /// A match is found only inside a single text run, so a term that formatting splits across
        /// runs (for example half bold) is not found. Example: for the run "Disk disk" and key
        /// "disk", this returns ranges at offsets 0–4 and 5–9 of that run.
        /// </summary>
        public static List<TextRange> FindAllMatchedTextRanges(TextPointer position, string key)
        {
            List<TextRange> ranges = new List<TextRange>();
            // Escaping makes the term literal, so "a.b" matches "A.B" but not "axb".
            key = Regex.Escape(key);
            while (position != null)
            {
                if (position.GetPointerContext(LogicalDirection.Forward) == TextPointerContext.Text)
                {
                    string textRun = position.GetTextInRun(LogicalDirection.Forward);
                    Regex regex = new Regex(key, RegexOptions.IgnoreCase);
                    MatchCollection matches = regex.Matches(textRun);
                    foreach (Match match in matches)
                    {
                        // Inside one text run, character offsets equal symbol offsets, so a match
                        // index maps straight to a pointer.
                        TextPointer start = position.GetPositionAtOffset(match.Index);
                        TextPointer end = start.GetPositionAtOffset(match.Value.Length);
                        ranges.Add(new TextRange(start, end));
                    }
                }
                // Moves to the next element edge or run; past the end of the content this gives
                // null, which ends the loop.
                position = position.GetNextContextPosition(LogicalDirection.Forward);
            }
            return ranges;
        }

        public static List<TextRange> FindAllMatchedTextRangesDetail(RichTextBox control)
        {
            var highlightedRanges = new List<TextRange>();
            List<TextRange> textRangeList = new List<TextRange>();
            List<String> highlightKeyWord = new List<String>();
            // Searches a RichTextBox's FlowDocument with the stored, trimmed term.
            return FindAllMatchedTextRangesDetail(control.Document.ContentStart, searchText.Trim());
        }

        /// <summary>
        /// Collects matches only from every second text run in document order: the first run is
        /// skipped, the second is searched, the third is skipped, and so on.
        /// </summary>
        public static List<TextRange> FindAllMatchedTextRangesDetail(TextPointer position, string key)
        {
            bool searchThisRun = false;
            List<TextRange> ranges = new List<TextRange>();
            key = Regex.Escape(key);
            while (position != null)
            {
                if (position.GetPointerContext(LogicalDirection.Forward) == TextPointerContext.Text)
                {
                    string textRun = position.GetTextInRun(LogicalDirection.Forward);

                    Regex regex = new Regex(key, RegexOptions.IgnoreCase);
                    MatchCollection matches = regex.Matches(textRun);

                    // searchThisRun is true exactly on the text runs that get searched, and it flips after
                    // each text run.
                    if (searchThisRun)
                    {
                        foreach (Match match in matches)
                        {
                            TextPointer start = position.GetPositionAtOffset(match.Index);
                            TextPointer end = start.GetPositionAtOffset(match.Value.Length);
                            ranges.Add(new TextRange(start, end));
                        }
                        searchThisRun = false;
                    }
                    else
                    {
                        searchThisRun = true;
                    }
                }
                position = position.GetNextContextPosition(LogicalDirection.Forward);
            }
            return ranges;
        }

        /// <summary>
        /// Search term read by both single-argument finders; it stays empty until SearchText sets
        /// it.
        /// </summary>
        static string searchText = "";
        public static void SearchText(string str)
        {
            searchText = str;
        }


        /// <summary>
        /// 根据给定的条件，查找VisualTree上第一个满足条件的 T 类型的 UIElement
        /// </summary>
        /// <typeparam name="T">UI元素的类型</typeparam>
        /// <param name="parent">查找的起始位置</param>
        /// <param name="predicate">按参数判断一个对象是否符合要查找的条件</param>
        /// <returns>参数 predicate 判断值为 true 时的第一个UI元素</returns>
        public static T GetVisualChildControl<T>(this DependencyObject parent, Func<T, bool> predicate) where T : System.Windows.Media.Visual
        {
            // Searches depth-first in child order. A child of type T that fails the predicate is
            // not searched below; the search descends only into children of other types.
            if (parent != null)
            {
                // 显式类型为 System.Int32，表示要复制的孩子元素的数目。如果 reference 参数为 null，该值为 0。如果 reference 参数不为 null，但在可视化树中不包含该引用， 
                //    则该值为 -1。 
                int childNum = VisualTreeHelper.GetChildrenCount(parent);
                for (int i = 0; i < childNum; i++)
                {
                    DependencyObject item = VisualTreeHelper.GetChild(parent, i);

                    T itemControl = item as T;
                    if (itemControl == null)
                    {
                        itemControl = GetVisualChildControl<T>(item, predicate); // 如果实在当前StackPanel下找不到，则继续搜索子控件
                        if (itemControl != null)
                            return itemControl;
                    }
                    else if (predicate(itemControl)) // 判断调用者的意图是否已经满足，比如调用者希望找到第一个 名字等于 "dog" 的 Cat 动物
                        return itemControl;
                }
            }
            // Gives null when nothing matches or parent is null.
            return default(T);
        }
        /// <summary>
        /// 寻找元素所在的行元素
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static DataGridRow GetContainerRow(UIElement element)
        {
            // The element itself counts. Otherwise ancestors are checked until a DataGridRow is
            // found, or until a parent is not a UIElement, which gives null.
            DataGridRow row = element as DataGridRow;
            while ((row == null) && (element != null))
            {
                element = VisualTreeHelper.GetParent(element) as UIElement;
                row = element as DataGridRow;
            }
            return row;
        }

        /// <summary>
        /// 寻找可以转化为文本编辑框的元素
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static TextBlock GetChild(UIElement element)
        {
            // This walks up from the element itself through its ancestors and returns the nearest
            // TextBlock, or null.
            TextBlock ele = element as TextBlock;
            while ((ele == null) && (element != null))
            {
                element = VisualTreeHelper.GetParent(element) as UIElement;
                ele = element as TextBlock;
            }
            return ele;
        }
    }
}
