/*
 * Builds a read-only grid from which the user picks one row. The label supplies the column
 * headers, and each value string becomes an ExpandoObject row whose members are named by those
 * headers, displayed through text columns bound by header name. Result joins the cell values of
 * the selected row with commas. ToTransferInfos later pairs them with the comma-separated names in
 * KeyName.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace Evlelia.TroubleShooting.Model.PreConditionUi
{
    /// <summary>
    /// Table类型
    /// </summary>
    public class PreConditionUiTable : PreConditionUiBase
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
        /// Single full-row selection means a choice is always one whole row, which Result reads
        /// back as one comma-joined line.
        /// </summary>
        private DataGrid _theGrid = new DataGrid
        {
           SelectionMode = DataGridSelectionMode.Single, 
           SelectionUnit = DataGridSelectionUnit.FullRow,
           CanUserAddRows = false,
           CanUserDeleteRows = false,
           IsReadOnly = true
        };

        /// <summary>
        /// 构造函数（由用户选择的方式填入的结果值为英文逗号分隔的可用于DataGrid的行数据）
        /// </summary>
        /// <param name="key">第一行的列名(如:端口名,连接状态)</param>
        /// <param name="values">数据集</param>
        /// <param name="label">标题(比如:OLT侧上行接口,连接状态)</param>
        public PreConditionUiTable(string key, List<string> values, string label)
            : base(key, values, label)
        {
            Type = PreConditionUiType.Table;
            // The headers double as binding paths and dictionary keys. A header read as a nested
            // path by WPF binding, such as one containing a dot, would not show its value.
            _rowHs = label.Split(Spliter);
            CreateTheGrid(values);
        }

        /// <summary>
        /// 承载table的gird对象
        /// </summary>
        public DataGrid TheGrid
        {
            get { return _theGrid; }
            internal set { Set(() => TheGrid,ref _theGrid, value); }
        }

        /// <summary>
        /// 获取用户选择的结果
        /// </summary>
        public string Result
        {
            get
            {
                // With full-row selection, SelectedCells holds one entry per column of the chosen
                // row. When no row is selected, the count is zero and an empty string is returned.
                var cellInfos = TheGrid.SelectedCells;
                if (cellInfos != null && cellInfos.Count != 0)
                {
                    var result = new StringBuilder();
                    for (int i = 0; i < cellInfos.Count; i++)
                    {
                        // Each cell's Item is its row's ExpandoObject, so the dictionary cast
                        // succeeds and the value is looked up by the header at the same position.
                        // For example, headers "port,state" with row "p1,up" selected give
                        // "p1,up".
                        IDictionary<string, object> item = cellInfos[i].Item as IDictionary<string, object>;
                        if (item != null)
                        {
                            result.Append(item[_rowHs[i]]);
                            // Separators go only between values, never after the last one.
                            if (i != cellInfos.Count - 1)
                            {
                                result.Append(Spliter);
                            }
                        }
                    }
                    return result.ToString();
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// 创建Grid对象并返回
        /// </summary>
        /// <param name="rows">行数组</param>
        public void CreateTheGrid(List<string> rows)
        {
            // Rows go straight into Items rather than ItemsSource. Each row string must split into
            // exactly as many parts as there are headers; for example, headers "port,state" with
            // row "p1,up,x" throw, and rows added before the bad one stay in the grid. Duplicate
            // headers make a later value overwrite an earlier one in the row.
            foreach (var row in rows)
            {
                dynamic rowObject = new System.Dynamic.ExpandoObject();
                var dict = rowObject as IDictionary<string, object>;
                var rowItem = row.Split(Spliter);
                if (_rowHs.Length == rowItem.Length)
                {
                    for (int i = 0; i < rowItem.Length; i++)
                    {
                        dict[_rowHs[i]] = rowItem[i];
                    }
                    TheGrid.Items.Add(rowObject);
                }
                else
                {
                    throw new Exception("长度不一致");
                }
            }

            foreach (var item in _rowHs)
            {
                // Each column is bound by header name and sized to its content, with a floor of
                // 100 pixels.
                var col = new DataGridTextColumn
                {
                    Header = item,
                    Binding = new System.Windows.Data.Binding(item),
                    Width = new DataGridLength(1, DataGridLengthUnitType.Auto),
                    MinWidth = 100 
                };
                TheGrid.Columns.Add(col);
            }
        }
    }
}
