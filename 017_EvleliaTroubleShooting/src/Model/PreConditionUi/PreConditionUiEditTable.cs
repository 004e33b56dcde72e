/*
 * Builds an editable four-column grid from comma-separated text. The label gives the headers, and
 * each value string "name,onu,olt,status" becomes one row object. The ONU and OLT columns are text
 * boxes bound two-way, while the name and status columns are read-only text. Result reads the rows
 * back into one TransferInfo per row, keyed by interface name with three prefixed values. The item
 * creates a WPF DataGrid, so it needs an STA thread and must afterwards be used from the thread
 * that created it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using Evlelia.TroubleShooting.Model.Gather;
using Evlelia.TroubleShooting.Model.preContidion;

namespace Evlelia.TroubleShooting.Model.PreConditionUi
{
    /// <summary>
    /// 可编辑表格类型
    /// </summary>
    public class PreConditionUiEditTable : PreConditionUiBase
    {
        /// <summary>
        /// 内容之间的分隔符号
        /// </summary>
        private const char Spliter = ',';

        /// <summary>
        /// 需要展示的目标列数组（用于生成Grid）
        /// </summary>
        private string[] _rowHs;

        /// <summary>
        /// Rows can be edited in place but not added, deleted or sorted, so the row count and order
        /// always match the value list.
        /// </summary>
        private DataGrid _theGrid = new DataGrid
        {
            CanUserAddRows = false,
            CanUserDeleteRows = false,
            CanUserSortColumns = false
        };

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="key">接口列名([ONU(次),上行中文描述,内容是否一致...)</param>
        /// <param name="values">数据集</param>
        /// <param name="label">标题 比如(上行接口/ONU侧,OLT侧,速率/双芯/光模块是否一致)</param>
        public PreConditionUiEditTable(string key, List<string> values, string label)
            : base(key, values, label)
        {
            Type = PreConditionUiType.EditTable;
            // The label must hold at least four comma-separated headers, or CreateTheGrid throws
            // IndexOutOfRangeException. Headers beyond the fourth are ignored; for example,
            // "A,B,C,D" gives the four column headers.
            _rowHs = label.Split(Spliter);
            // The same row strings also went to the base constructor, so Values additionally holds
            // them as plain options that the grid does not use.
            CreateTheGrid(values);
        }

        /// <summary>
        /// 承载table的gird对象
        /// </summary>
        public DataGrid TheGrid
        {
            get { return _theGrid; }
            internal set { Set(() => TheGrid, ref _theGrid, value); }
        }

        /// <summary>
        /// 获取用户编辑之后的结果列表
        /// </summary>
        public List<TransferInfo> Result
        {
            get
            {
                // Walks ItemsSource, the list built by CreateTheGrid. Edits arrive through two-way
                // bindings that update on every keystroke, so typed text is visible here without
                // leaving the cell. For example, a row "eth0,1G, 1G ,up" gives keyName "eth0" with
                // values "ONU:1G", "OLT:1G" and "STATUS:up".
                var resultInfos = new List<TransferInfo>();
                System.Collections.IEnumerable itemSource = TheGrid.ItemsSource;
                foreach (object entry in itemSource)
                {
                    EditTableCellContent item = entry as EditTableCellContent;
                  TransferInfo  transferInfo = new TransferInfo();
                    transferInfo.keyName = item.InterfaceName;
                    transferInfo.valueList = new List<string>();
                    // All three values share one list, so these prefixes are the only marker of
                    // which column each came from. Trim drops spaces at the ends of what was
                    // typed.
                    transferInfo.valueList.Add("ONU:"+item.OnuContent.Trim());
                    transferInfo.valueList.Add("OLT:" + item.OltContent.Trim());
                    transferInfo.valueList.Add("STATUS:" + item.InterfaceStatus.Trim());
                    resultInfos.Add(transferInfo);
                }
                return resultInfos;
            }
        }

        /// <summary>
        /// 创建Grid对象并返回
        /// </summary>
        /// <param name="rows">行数组</param>
        public void CreateTheGrid(List<string> rows)
        {
            #region 添加第一列
            // The first and fourth columns use TextBlock, so interface name and status are shown
            // but cannot be edited. The binding paths must match the property names of
            // EditTableCellContent.
            string col0ElementStr = @"<TextBlock Text='{Binding InterfaceName}' HorizontalAlignment='Stretch' Width='100'  />";
            TheGrid.Columns.Add(GetGridTemplateColumn(_rowHs[0], col0ElementStr));

            #endregion
            #region 添加第二列
            // UpdateSourceTrigger=PropertyChanged pushes each keystroke into the row object, so
            // Result never misses an unfinished edit.
            string col1ElementStr = @"<TextBox Text='{Binding OnuContent,Mode=TwoWay,UpdateSourceTrigger=PropertyChanged}' HorizontalAlignment='Stretch' Width='100'  />";
            TheGrid.Columns.Add(GetGridTemplateColumn(_rowHs[1], col1ElementStr));

            #endregion
            #region 添加第三列
            string col2ElementStr = @"<TextBox Text='{Binding OltContent,Mode=TwoWay,UpdateSourceTrigger=PropertyChanged}' HorizontalAlignment='Stretch' Width='100'  />";
            TheGrid.Columns.Add(GetGridTemplateColumn(_rowHs[2], col2ElementStr));
            #endregion

            #region 添加第四列
            string col3ElementStr = @"<TextBlock Text='{Binding InterfaceStatus}' HorizontalAlignment='Stretch' Width='100' />";
            TheGrid.Columns.Add(GetGridTemplateColumn(_rowHs[3], col3ElementStr));
            #endregion

            #region 添加数据项

            // Each row string must split into at least four comma-separated parts, or the indexing
            // below throws. Extra parts are dropped, and a value that itself contains a comma
            // shifts every later column.
            List<EditTableCellContent> cellContents = new List<EditTableCellContent>();
            foreach (var row in rows)
            {
                var rowItems = row.Split(Spliter);
                var cell = new EditTableCellContent();
                cell.InterfaceName = rowItems[0];
                cell.OnuContent = rowItems[1];
                cell.OltContent = rowItems[2];
                cell.InterfaceStatus = rowItems[3];
                cellContents.Add(cell);
            }
            // The method is public; calling it again would add four more columns and replace the
            // rows, because nothing here clears the existing columns.
            TheGrid.ItemsSource = cellContents;
            #endregion

        }

        /// <summary>
        /// 创建动态的DataGridTemplateColumn
        /// </summary>
        /// <param name="hearder">标题</param>
        /// <param name="element">元素</param>
        /// <returns></returns>
        public DataGridTemplateColumn GetGridTemplateColumn(string hearder, string element)
        {
            // Wraps the element XAML in a DataTemplate root that declares the WPF presentation and
            // XAML namespaces, so XamlReader.Parse can resolve TextBox, TextBlock and Binding. The
            // element text must be well-formed XAML in that default namespace, or XamlReader.Parse
            // throws.
            DataGridTemplateColumn tmpcol = new DataGridTemplateColumn();
            tmpcol.Header = hearder;
            var stringBuilder = new System.Text.StringBuilder();
            stringBuilder.Append("<DataTemplate ");
            stringBuilder.Append(" xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'");
            stringBuilder.Append(" xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml'>");
            stringBuilder.Append(element);
            stringBuilder.Append("</DataTemplate>");

            // The cast holds because the root element written above is always a DataTemplate.
            tmpcol.CellTemplate = (DataTemplate)XamlReader.Parse(stringBuilder.ToString());
            return tmpcol;
        }
    }
    
}
