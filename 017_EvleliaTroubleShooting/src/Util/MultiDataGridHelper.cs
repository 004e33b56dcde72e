/*
 * Builds WPF tab-and-grid collections for display, either from an XML document or from a list of
 * TableInfo records. The XML path first turns elements into nested ExpandoObjects and lists
 * through a recursive walk, and GetDataGrids then treats each list entry as one table. That list
 * holds rows followed by an attribute dictionary that gives the tab id. The first row of each
 * table supplies the column titles, and the other rows become the grid items. The TableInfo path
 * builds each row as an ExpandoObject with keys "data0", "data1" and so on, lays the table out
 * vertically or horizontally, and inserts newlines into long first-row or first-column text.
 */
using Evlelia.TroubleShooting.Model.preContidion;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using System.Windows.Data;
using System.Xml.Linq;
using System.Collections.ObjectModel;

namespace Evlelia.TroubleShooting.Util
{
    /// <summary>
    /// 处理多个tab的帮助类
    /// </summary>
    public class MultiDataGridHelper
    {

        /// <summary>
        /// 获取多个数据表格
        /// </summary>
        /// <param name="fileName">XML文件名</param>
        /// <param name="node">XML节点</param>
        /// <returns>多个数据表格集合</returns>
        public static ObservableCollection<TabItemWithDataGrid> GetDataGrids(string fileName, XElement node = null)
        {
            // A null result means there was nothing to read. An empty collection means the XML
            // held no usable table.
            if (string.IsNullOrWhiteSpace(fileName) && node == null)
            {
                return null;
            }

            //将返回的结果类型改为ObservableCollection，以便使dataGrids绑定
            ObservableCollection<TabItemWithDataGrid> dataGrids = new ObservableCollection<TabItemWithDataGrid>();

            var expando = GetExpandoFromXml(fileName, node);

            //无检查点
            if (expando == null)
            {
                return null;
            }
            // Each item is a key/value pair of the expando. Only list-valued entries with at least
            // two elements become tabs: the rows plus the trailing attribute dictionary. Single
            // values and short lists are skipped.
            foreach (dynamic item in expando)
            {
                //类型为集合，加入<List>标签的类型是list，以下的方式相当于遍历List<object>节点
                var data = item.Value as List<object>;
                if (data != null && data.Count >= 2)
                {
                    #region 解析最后一个节点，即表格Id
                    var id = string.Empty;
                    var type = 0;
                    // This must run before the RemoveAt below, because it reads the attribute
                    // dictionary that is the last element.
                    GetFormIdAndType(ref id, ref type, data);

                    //首先去掉data最后一个节点，即表格的属性节点
                    data.RemoveAt(data.Count - 1);
                    #endregion

                    #region 获取List<string>类型的List，即行数据集合
                    var tmpGrid = new TabItemWithDataGrid() { Header = id };
                    var items = new ObservableCollection<object>();
                    foreach (var o in data)
                    {
                        items.Add(o);
                    }
                    // Items is an ObservableCollection, so the header row removed after this
                    // assignment also disappears from the grid.
                    tmpGrid.TheGrid.ItemsSource = items;

                    // Row elements that were leaf strings are dropped here. Only nested expandos
                    // count as rows for column discovery.
                    var dataSource = items.OfType<IDictionary<string, object>>().ToList();
                    // Column keys are the union of all row keys, compared without case, in
                    // first-seen order. For example, rows {name, value} and {Name, unit} give
                    // name, value, unit.
                    var columns = dataSource.SelectMany(d => d.Keys).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
                    //删除第一行重复的表头，以防出现数据重复
                    items.RemoveAt(0);
                    #endregion

                    #region 表格列头和行标题（Column Header）以及列属性（Column）
                    var map = new Dictionary<int, string>();

                    // The dataSource list was built before the header row was removed, so
                    // dataSource[0] is still that row. Its values, by position, become the column
                    // titles.
                    CreateColumnHeaderMap(map, dataSource[0], columns.Count);

                    //设置列属性/绑定Column Header
                    SetDataGridColumns(tmpGrid.TheGrid, columns, map);
                    #endregion

                    //添加到数据表格中
                    dataGrids.Add(tmpGrid);
                }
            }

            return dataGrids;
        }

        /// <summary>
        /// 获取从xml中转换来的数据集合
        /// </summary>
        /// <param name="file">XML文件名</param>
        /// <param name="node">XML节点</param>
        /// <returns>转后出来的集合</returns>
        private static dynamic GetExpandoFromXml(string file, XElement node = null)
        {
            //文件名不为null或为空字符串，且文件存在
            if (!string.IsNullOrWhiteSpace(file) && File.Exists(file))
            {
                // An existing file always wins: the node argument is replaced by the document
                // root.
                var xDoc = XDocument.Load(file);

                node = xDoc.Root;
            }

            //传过来的节点为null
            if (node == null)
            {
                // This is reached when the file is missing or empty and no node was passed.
                return null;
            }

            //返回的对象,我们需要用dynamic,因为类型在运行的时候才能确定
            dynamic expObj = new ExpandoObject();

            #region 遍历所有节点
            foreach (XElement item in node.Elements())
            {
                //判断节点是集合类型，还是普通节点
                var isList = false;

                #region 节点的type属性为list，或子节点名称都相同，则认为是集合节点
                // A node counts as a list if type="list" (any case) or all of its children share
                // one name. For example, <Form><Row/><Row/></Form> forms one group. A childless
                // node forms zero groups, so only the type attribute can make it a list. List
                // children become trimmed strings if they are leaves, or recursive expandos
                // otherwise.
                isList = item.Attributes().Where(a => a.Name.LocalName.ToLower() == "type")
                             .Select(a => a.Value.ToLower())
                             .FirstOrDefault() == "list"
                             || item.Elements().GroupBy(n => n.Name.LocalName).Count() == 1;
                #endregion

                // The dynamic expando is used through its dictionary interface so that keys taken
                // from element names can be added at run time.
                var expDict = expObj as IDictionary<string, object>;

                //存放region集合的集合
                var list = new List<object>();
                //如果是集合节点
                if (isList)
                {
                    //遍历子节点，将子节点添加到集合中
                    list.AddRange(item.Elements().Select(child => !child.HasElements
                                                                    ? child.Value.Trim()
                                                                    //递归
                                                                    : GetExpandoFromXml(null, child)));
                }
                else
                {
                    //如果节点是普通节点，也就是row，将节点内容添加到list中
                    list.Add(item.HasElements ? GetExpandoFromXml(null, item) : item.Value.Trim());
                }

                //如果节点有属性，如<Form type="group" color="red">，type、color为属性
                if (item.HasAttributes)
                {
                    //获取属性
                    var subExp = new ExpandoObject();
                    var subExpDict = subExp as IDictionary<string, object>;

                    // The attribute dictionary is appended after all child values, so it is always
                    // the list's last element. GetFormIdAndType depends on this.
                    foreach (var attribute in item.Attributes().ToList())
                    {
                        //比如<Form type="group" color="red">，得到：
                        //{[type,group]，[color,red]}
                        subExpDict[attribute.Name.LocalName] = attribute.Value;
                    }

                    //将全部属性添加到集合中
                    list.Add(subExpDict);
                }
                // A non-list node stores only its first value, so its attributes are dropped. A
                // list node keeps everything. Two sibling elements with the same name make Add
                // throw an ArgumentException. This happens when the parent is not itself a
                // single-name list, for example two <Table> elements next to one <Info>.
                expDict.Add(item.Name.LocalName, isList ? list : list.FirstOrDefault());
            }

            #endregion

            return expObj;
        }

        /// <summary>
        /// 配置数据表格列属性和表头
        /// </summary>
        /// <param name="theGrid">表格对象</param>
        /// <param name="columns">列集合</param>
        /// <param name="map">表头集合对应关系表</param>
        private static void SetDataGridColumns(DataGrid theGrid, List<string> columns, Dictionary<int, string> map)
        {
            // Existing columns are cleared so that calling this again on the same grid does not
            // stack duplicate columns.
            theGrid.Columns.Clear();
            for (int i = 0; i < columns.Count; i++)
            {
                // The title comes from map by position, and the binding path is the row key name.
                // The map needs an entry for every index below columns.Count, or a
                // KeyNotFoundException is thrown.
                var col = new DataGridTextColumn()
                {
                    Header = map[i],
                    Binding = new Binding(columns[i]),
                    //按照列头或单元格中内容最长的列调整列的宽度，适合内容字符数较小的表格内容
                    Width = DataGridLength.Auto
                };

                theGrid.Columns.Add(col);
            }
        }

        /// <summary>
        /// 得到主表头的列表
        /// </summary>
        /// <param name="map">对应集合</param>
        /// <param name="dict">当前数据字典</param>
        /// <param name="columns">数据列</param>
        private static void CreateColumnHeaderMap(Dictionary<int, string> map, IDictionary<string, object> dict, int columns)
        {
            // Values are matched to columns by position. Each of the first `columns` values must
            // be a string, or the cast fails. The header row must also hold at least that many
            // values, or the index goes out of range.
            var values = dict.Values.ToList();
            for (int i = 0; i < columns; i++)
            {
                //主表头的列表，当表头与实际的DataGrid列名对应起来的时候再使用该列表
                map[i] = (string)values[i];
            }
        }

        /// <summary>
        /// 获取表单号和表格类型
        /// </summary>
        /// <param name="id">表格ID</param>
        /// <param name="type">类型</param>
        /// <param name="values">主数据集合</param>
        private static void GetFormIdAndType(ref string id, ref int type, List<object> values)
        {
            // The last element is read through dynamic member access. It must carry id and type
            // members, or a runtime binder exception is thrown. The type is parsed as an
            // integer, so "2" becomes 2; a non-numeric type such as "list" leaves 0.
            dynamic lastEle = values.ElementAt(values.Count - 1);
            id = lastEle.id;
            int.TryParse((string)lastEle.type, out type);
        }

        /// <summary>
        /// This overload builds one tab per TableInfo, named by tableName. It fills Items directly
        /// instead of ItemsSource.
        /// </summary>
        public static ObservableCollection<TabItemWithDataGrid> GetDataGrids(List<TableInfo> tables)
        {
            //将返回的结果类型改为ObservableCollection，以便使dataGrids绑定
            ObservableCollection<TabItemWithDataGrid> dataGrids = new ObservableCollection<TabItemWithDataGrid>();
            foreach (TableInfo table in tables)
            {
                TabItemWithDataGrid tmpGrid = new TabItemWithDataGrid()
                {
                    Header = table.tableName,
                    TheGrid = new DataGrid(),
                };
                // The match on "vertical" or "horizontal" is case-sensitive. Any other tableType
                // produces no tab for that table.
                if (table.tableType.Equals("vertical"))
                {
                    //添加列
                    for (int i = -1; i < (table.tableData).Count; i++)
                    {
                        // The index -1 adds the first column, titled and bound by
                        // tableHead[0].content. Every other index j adds a fixed-width column
                        // bound to "data"+j, one per tableData entry.
                        if (i == -1)
                        {
                            var columns = new DataGridTextColumn()
                            {
                                Header = table.tableHead[0].content,
                                Binding = new Binding(table.tableHead[0].content),
                                Width = DataGridLength.Auto,
                                MinWidth = 100,
                                FontSize = 14,
                            };
                            tmpGrid.TheGrid.Columns.Add(columns);
                        }
                        else
                        {
                            var columns = new DataGridTextColumn()
                            {
                                Header = "data" + i,
                                Binding = new Binding("data" + i),
                                Width = 950,
                                FontSize = 14,
                            };
                            tmpGrid.TheGrid.Columns.Add(columns);
                        }

                    }
                    //添加内容
                    for (int i = 0; i < table.tableHead.Count; i++)
                    {
                        // Each tableHead entry becomes one row. For example, with 3 heads and 2
                        // data lists, row i holds {head0: head[i], data0: tableData[0][i], data1:
                        // tableData[1][i]}.
                        var cell = new ExpandoObject();
                        var cellDict = cell as IDictionary<string, object>;
                        for (int j = -1; j < table.tableData.Count; j++)
                        {
                            if (j == -1)
                            {
                                cellDict[table.tableHead[0].content] = table.tableHead[i].content;
                            }
                            else
                            {
                                // This transposes the data. Each tableData[j] list must have at
                                // least tableHead.Count entries.
                                var str = table.tableData[j][i].content;
                                //去掉强制中断字符
                                str = str.Replace(",", "，");
                                // The ASCII comma, semicolon, colon and double quote are swapped
                                // for their full-width forms, so the ASCII forms never reach a
                                // cell.
                                str = str.Replace(";", "；");
                                str = str.Replace(":", "：");
                                str = str.Replace("\"", "”");

                                // Only the first row (i == 0) is wrapped, at 60 width units per
                                // line.
                                if (j > -1 && i == 0)
                                {
                                    //去掉换行符，用系统的换行机制换行，之后计算字符数，如果超过60，就强行插入换行
                                    str = str.Replace("\r", "");
                                    string[] strSplitLines = str.Split('\n');
                                    string strBuffer = string.Empty;
                                    foreach (string strLine in strSplitLines)
                                    {
                                        // Width units count 0.5 for characters whose UTF-16 high
                                        // byte is zero (code points below 256) and 1 for all
                                        // others.
                                        double currentLen = 0;//当前行的字符长度
                                        int intXPos = 0;//强制插入的换行符的个数

                                        char[] chSplitParts = strLine.ToCharArray();
                                        //短行插入后的字符
                                        string strBufferSub = strLine;
                                        for (int k = 0; k < chSplitParts.Length; k++)
                                        {

                                            //判断中英文和特殊字符
                                            //英文半角
                                            byte[] byteStr = Encoding.Unicode.GetBytes(chSplitParts, k, 1);
                                            // With Encoding.Unicode, one UTF-16 char yields two
                                            // little-endian bytes. byteStr[1] is the high byte.
                                            if (byteStr.Length == 2)
                                            {
                                                if (byteStr[1] == 0)
                                                    currentLen += 0.5;
                                                else
                                                    currentLen += 1;
                                            }

                                            if (currentLen >= 60)
                                            {
                                                // Inserts after character k. The offset is moved by
                                                // intXPos because each earlier insert shifts the
                                                // buffer by one. For example, 120 ASCII characters
                                                // reach 60 at k = 119, so "\n" goes in at index 120.
                                                strBufferSub = strBufferSub.Insert(k + 1 + intXPos, "\n");
                                                intXPos += 1;
                                                currentLen = 0;
                                            }
                                        }

                                        strBuffer += strBufferSub;
                                        // Each line gets a trailing newline unless the wrap
                                        // already ended it with one. The final Trim removes the
                                        // last one.
                                        if (!strBuffer.EndsWith("\n"))
                                        {
                                            strBuffer += ("\n");
                                        }
                                    }
                                    str = strBuffer;
                                }

                                // A cell holding only "-" is stored as " -". Every other value is
                                // stored trimmed.
                                if (str.Trim() == "-")
                                    cellDict["data" + j] = " " + str.Trim();
                                else
                                    cellDict["data" + j] = str.Trim();
                            }
                        }
                        // The whole row, including the tableHead[0] key, is added as one
                        // ExpandoObject.
                        tmpGrid.TheGrid.Items.Add(cell);
                    }
                    dataGrids.Add(tmpGrid);
                }
                if (table.tableType.Equals("horizontal"))
                {
                    //添加列
                    for (int i = 0; i < table.tableHead.Count; i++)
                    {
                        // Column titles are the literal "data"+i strings. The real titles appear
                        // as the first data row, built at i == -1.
                        var columns = new DataGridTextColumn()
                        {
                            Header = "data" + i,
                            Binding = new Binding("data" + i),
                            Width = DataGridLength.Auto,
                            MinWidth = 100,
                            FontSize = 14,
                        };
                        tmpGrid.TheGrid.Columns.Add(columns);
                    }
                    //添加内容
                    for (int i = -1; i < table.tableData.Count; i++)
                    {
                        var cell = new ExpandoObject();
                        var cellDict = cell as IDictionary<string, object>;
                        // Row -1 copies the tableHead contents into data0..dataN, so the header
                        // travels as an ordinary item.
                        if (i == -1)
                        {
                            //添加标题
                            for (int j = 0; j < table.tableHead.Count; j++)
                            {
                                cellDict["data" + j] = table.tableHead[j].content;
                            }
                        }
                        else
                        {
                            //添加具体数据
                            for (int j = 0; j < table.tableData[i].Count; j++)
                            {
                                // A row may have more or fewer cells than tableHead. Keys beyond
                                // the existing columns are stored but have no bound column.
                                var str = table.tableData[i][j].content;
                                //去掉强制中断字符
                                str = str.Replace(",", "，");
                                str = str.Replace(";", "；");
                                str = str.Replace(":", "：");
                                str = str.Replace("\"", "”");

                                // Only the first column is wrapped here, at 35 width units.
                                if (j == 0)
                                {
                                    //去掉换行符，用系统的换行机制换行，之后计算字符数，如果超过35，就强行插入换行
                                    str = str.Replace("\r", "");
                                    string[] strSplitLines = str.Split('\n');
                                    string strBuffer = string.Empty;
                                    foreach (string strLine in strSplitLines)
                                    {
                                        // The test counts characters, not width units. A
                                        // 50-character ASCII line enters the loop but reaches only
                                        // 25 units, so no newline is inserted. Lines of 35
                                        // characters or fewer are copied as they are, with a
                                        // newline.
                                        if (strLine.Length > 35)
                                        {
                                            double currentLen = 0;//当前行的字符长度
                                            int intXPos = 0;//强制插入的换行符的个数

                                            char[] chSplitParts = strLine.ToCharArray();
                                            //短行插入后的字符
                                            string strBufferSub = strLine;
                                            for (int k = 0; k < chSplitParts.Length; k++)
                                            {
                                                //判断中英文和特殊字符
                                                //英文半角
                                                byte[] byteStr = Encoding.Unicode.GetBytes(chSplitParts, k, 1);
                                                if (byteStr.Length == 2)
                                                {
                                                    if (byteStr[1] == 0)
                                                        currentLen += 0.5;
                                                    else
                                                        currentLen += 1;
                                                }

                                                if (currentLen >= 35)
                                                {
                                                    // For example, in a line of 40 CJK characters, k =
                                                    // 34 brings currentLen to 35. A newline goes in at
                                                    // index 35 and the count restarts for the last 5
                                                    // characters.
                                                    strBufferSub = strBufferSub.Insert(k + 1 + intXPos, "\n");
                                                    intXPos += 1;
                                                    currentLen = 0;
                                                }
                                            }


                                            strBuffer += strBufferSub;
                                            if (!strBuffer.EndsWith("\n"))
                                            {
                                                strBuffer += ("\n");
                                            }
                                        }
                                        else
                                        {
                                            // Short lines are copied with a newline added. The
                                            // final Trim removes the last newline.
                                            strBuffer = strBuffer + strLine + "\n";
                                        }
                                    }
                                    str = strBuffer;
                                }

                                //单独的“-”前面加一个空格
                                if (str.Trim() == "-")
                                    cellDict["data" + j] = " " + str.Trim();
                                else
                                    cellDict["data" + j] = str.Trim();

                            }
                        }
                        // The header row is added first, then one item per tableData row.
                        tmpGrid.TheGrid.Items.Add(cell);
                    }
                    dataGrids.Add(tmpGrid);
                }
            }

            // Returns an empty collection when tables is empty or no tableType matched.
            return dataGrids;
        }
    }
}
