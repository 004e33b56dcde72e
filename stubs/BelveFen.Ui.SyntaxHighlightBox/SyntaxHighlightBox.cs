/*
 * Stand-in for the BelveFen SyntaxHighlightBox WPF control (vendored library, not served): a plain
 * multi-line script editor. Text (two-way bindable) is the script; TextBox_ScriptContent is the
 * editing TextBox and its context menu holds the Cut/Copy/Paste/Select-all items the console's
 * script editor enables and disables. Highlighting is not drawn: CurrentHighlighter is held and
 * HighlighterManager lists the highlighter names the editor asks for.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace BelveFen.Ui.SyntaxHighlightBox
{
    /// <summary>A syntax highlighter, known by name.</summary>
    public interface IHighlighter
    {
        string Name { get; }
    }

    public class NamedHighlighter : IHighlighter
    {
        public NamedHighlighter(string name) { Name = name; }
        public string Name { get; private set; }
    }

    public class HighlighterManager
    {
        private static readonly HighlighterManager _instance = new HighlighterManager();

        public static HighlighterManager Instance { get { return _instance; } }

        public IDictionary<string, IHighlighter> Highlighters { get; private set; }

        private HighlighterManager()
        {
            Highlighters = new Dictionary<string, IHighlighter>();
            foreach (string name in new[] { "VHDL", "TCL" })
            {
                Highlighters[name] = new NamedHighlighter(name);
            }
        }
    }

    public class SyntaxHighlightBox : UserControl
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text", typeof(string), typeof(SyntaxHighlightBox),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public TextBox TextBox_ScriptContent { get; private set; }
        public MenuItem MenuItemCut { get; private set; }
        public MenuItem MenuItemCopy { get; private set; }
        public MenuItem MenuItemPaste { get; private set; }
        public MenuItem MenuItemSelectAll { get; private set; }
        public IHighlighter CurrentHighlighter { get; set; }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public SyntaxHighlightBox()
        {
            TextBox_ScriptContent = new TextBox
            {
                AcceptsReturn = true,
                AcceptsTab = true,
                TextWrapping = TextWrapping.NoWrap,
                FontFamily = new FontFamily("Consolas, Courier New"),
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Auto
            };
            TextBox_ScriptContent.SetBinding(TextBox.TextProperty, new Binding("Text")
            {
                Source = this,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });
            MenuItemCut = new MenuItem { Header = "剪切", Command = ApplicationCommands.Cut };
            MenuItemCopy = new MenuItem { Header = "复制", Command = ApplicationCommands.Copy };
            MenuItemPaste = new MenuItem { Header = "粘贴", Command = ApplicationCommands.Paste };
            MenuItemSelectAll = new MenuItem { Header = "全选", Command = ApplicationCommands.SelectAll };
            var menu = new ContextMenu();
            menu.Items.Add(MenuItemCut);
            menu.Items.Add(MenuItemCopy);
            menu.Items.Add(MenuItemPaste);
            menu.Items.Add(MenuItemSelectAll);
            TextBox_ScriptContent.ContextMenu = menu;
            Content = TextBox_ScriptContent;
        }
    }
}
