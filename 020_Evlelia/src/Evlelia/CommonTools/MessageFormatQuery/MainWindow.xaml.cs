/*
 * Builds a WPF window that shows packet layouts: a tree of protocols and their messages, a drawn
 * bit-layout diagram of the selected message, and a table of field descriptions. All three come
 * from XML files embedded in the assembly. An index file lists protocols and messages, each
 * message file lists element files, and each element file holds a messageFormat grid and a
 * fieldDescription table. GetMessageFormat and GetFieldDescription number fields in the same
 * order, so the tag on a diagram cell equals the tag on its description row. Clicking a cell or
 * scrolling the diagram uses that shared number to highlight and scroll the table. The services
 * arrive through MEF composition in the constructor, which must run before the background usage
 * record or the error notice uses them.
 */
using Evlelia.Common.Utils;
using Evlelia.CommonTools.MessageFormatQuery.Model;
using Evlelia.CommonTools.MessageFormatQuery.Util;
using log4net;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml;
using Helper = Evlelia.CommonTools.MessageFormatQuery.Util.Helper;

namespace Evlelia.CommonTools.MessageFormatQuery
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Shared logger; each failure path in construction and loading writes its exception here
        /// before it shows an error or rethrows.
        /// </summary>
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(MainWindow));

        /// <summary>
        /// The four imported service properties are filled by container.Compose in the constructor
        /// and stay null until that call has run.
        /// </summary>
        [Import(typeof(Evlelia.Common.ServicesExport.Interface.INotifyService))]
        private Evlelia.Common.ServicesExport.Interface.INotifyService _notifyService { get; set; }

        [Import(typeof(Evlelia.Common.ServicesExport.Interface.IUserRecordService))]
        private Evlelia.Common.ServicesExport.Interface.IUserRecordService _userRecordService { get; set; }

        [Import(typeof(Evlelia.Common.ServicesExport.Interface.IRegistryService))]
        private Evlelia.Common.ServicesExport.Interface.IRegistryService _registryService { get; set; }

        [Import(typeof(Evlelia.CommonTools.Service.Interface.IToolRecordService))]
        private Evlelia.CommonTools.Service.Interface.IToolRecordService _toolRecordService { get; set; }

        /// <summary>
        /// Set in GetInitList to the normalized protocol name plus the first message.
        /// GetMessageFormat and GetFieldDescription declare locals of the same name, so they leave
        /// this field untouched.
        /// </summary>
        private static string elementPath = string.Empty;
        private static string messagePath = string.Empty;
        /// <summary>
        /// Description TextBoxes currently painted with the highlight brush. The next cell click
        /// repaints them with the normal brush before it highlights a new set.
        /// </summary>
        private List<TextBox> lastTbxList = new List<TextBox>();
        private Grid Protocol = new Grid();
        /// <summary>
        /// Diagram TextBlock highlighted by the last cell click; the next click resets it to the
        /// normal brush.
        /// </summary>
        private TextBlock lastMgeTbk;
        private TextBlock lastEleTbk;
        /// <summary>
        /// Top-level protocol nodes in index-file order. The list becomes the tree's ItemsSource,
        /// and GetInitList opens the first message of its first protocol.
        /// </summary>
        public List<ProtocolTree> protocolTreeList = new List<ProtocolTree>();
        /// <summary>
        /// Column span of the diagram cell being built. GetMessageFormat resets it to 1 at the
        /// start of each row and recomputes it only for data columns, so other cells in the same
        /// row keep the last computed value. It is also passed to CalculateThickness to find the
        /// right edge.
        /// </summary>
        private int colSpan = 1;
        /// <summary>
        /// Per element index, maps a normalized field name to its tag number, so repeated fragments
        /// of one field within an element share one tag. It is cleared on every diagram rebuild.
        /// </summary>
        private Dictionary<int, Dictionary<string, int>> fieldDic = new Dictionary<int, Dictionary<string, int>>();
        /// <summary>
        /// Replaced by a new empty dictionary at the start of each GetMessageFormat call.
        /// </summary>
        private static Dictionary<double, int> mappingDic;
        /// <summary>
        /// Text brushes chosen from the configured skin in GetInitList. They are static, so every
        /// instance of the window sees the last values set.
        /// </summary>
        private static Brush normalBrush;
        private static Brush highlightBrush;

        public MainWindow()
        {
            try
            {
                // The catalog holds only the two named DLLs from the application base directory.
                // Adding this instance as a part and composing it fills the [Import] properties
                // above with matching exports.
                var catalog = new AggregateCatalog();
                catalog.Catalogs.Add(new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory, @"Evlelia.Common.dll"));
                catalog.Catalogs.Add(new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory, @"Evlelia.CommonTools.dll"));

                var container = new CompositionContainer(catalog);
                CompositionBatch batch = new CompositionBatch();
                batch.AddPart(this);
                container.Compose(batch);

                // Runs before InitializeComponent, so whatever it sets up is already in place when
                // the XAML loads.
                Helper.SetResources();
                // 加载XAML  
                InitializeComponent();
                // The usage record runs on its own thread so the window does not wait for it. It
                // is started after composition because it calls the imported services.
                System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ThreadStart(UserDataRecordThread));
                thread.Start();

                // GetInitList rethrows any load error as a plain Exception, which lands in the
                // catch below.
                GetInitList();
            }
            catch (Exception ex)
            {
                // Any failure in composition, XAML loading or the first data load ends here. The
                // error is logged and shown through the notify service, and construction still
                // completes.
                Lgr.Error(ex);
                _notifyService.ShowError("初始化界面失败。", "错误", null);
            }
        }

        void UserDataRecordThread()
        {
            // Sends one usage record with a fixed category string, the registry account name and
            // type, the id the tool record service returns for this tool's name, the literal text
            // "null", and a version string from Helper.
            _userRecordService.RecordUserData("tool_data", GetAccountName(), GetAccountType(), _toolRecordService.GetToolID("报文查询"), "null",Helper.GetBiaoGanVersion());
        }

        private string GetAccountType()
        {
            // Starts from "0". A registry exception leaves that default, and any value other than
            // exactly "0", "1" or "2", null included, is replaced by "0". Callers therefore always
            // get one of those three strings.
            string accountType = "0";
            try
            {
                accountType = _registryService.GetKeyValue(Common.Utils.Constants.RegisterPath, Common.Utils.Constants.AccountTypeKey);
                if (accountType != "0" && accountType != "1" && accountType != "2")
                    accountType = "0";
            }
            catch (Exception)
            {

            }
            return accountType;
        }

        private string GetAccountName()
        {
            // Returns an empty string when the registry read throws; otherwise it returns whatever
            // the service gave back.
            string accountName = "";
            try
            {
                accountName = _registryService.GetKeyValue(Common.Utils.Constants.RegisterPath, Common.Utils.Constants.AccountNameKey);
            }
            catch (Exception)
            {

            }
            return accountName;
        }

        public void GetInitList()
        {
            try
            {
                // The brushes must be set before the first diagram is built, because
                // GetMessageFormat and GetFieldDescription paint every text with normalBrush.
                normalBrush = GetDynamicNormalBrush();
                highlightBrush = GetDynamicHighlightBrush();

                // Fills protocolTreeList from the index file. The index must hold at least one
                // protocol with at least one message, or the [0] lookups below throw and the load
                // fails.
                GetProtocolTree();
                // Protocol names become resource-name segments by dropping '-', '+' and spaces;
                // for example "A-B C" becomes "ABC".
                elementPath = protocolTreeList[0].Description.Replace("-", "").Replace("+", "").Replace("802.", "p802").Replace(" ", "") + "." + (protocolTreeList[0].Items[0] as ProtocolTree).Description;
                // The first message's layout and field table are built here directly, so the
                // window has content before any tree selection happens.
                GetMessageFormat(protocolTreeList[0].Description.Replace("-", "").Replace("+", "").Replace("802", "p802").Replace(" ", ""), (protocolTreeList[0].Items[0] as ProtocolTree).Description);
                GetFieldDescription(protocolTreeList[0].Description.Replace("-", "").Replace("+", "").Replace("802", "p802").Replace(" ", ""), (protocolTreeList[0].Items[0] as ProtocolTree).Description);
                (ProtocolTree.Items[0] as ProtocolTree).IsExpanded = true;
                ((ProtocolTree.Items[0] as ProtocolTree).Items[0] as ProtocolTree).IsSelected = true;
            }
            catch (IOException ex)
            {
                // Both catch blocks log the original exception and throw a new one with a fixed
                // message. The caller sees only that message, and the details appear only in the
                // log.
                Lgr.Error(ex);
                throw new Exception("读取文件失败！");
            }
            catch (Exception exc)
            {
                Lgr.Error(exc);
                throw new Exception("读取文件失败！");
            }
        }

        private void GetProtocolTree()
        {
            Assembly assemBly = Assembly.GetExecutingAssembly();
            // The index resource holds root/protocol nodes with a Name attribute, each with
            // message child nodes whose text names a message file.
            Stream file = assemBly.GetManifestResourceStream("Evlelia.CommonTools.MessageFormatQuery.Resources.Files.MessageFormat.AllProtocol.xml");
            XmlDocument xmlD = new XmlDocument();
            // A null XmlResolver keeps Load from fetching external entities or DTDs. Every XML
            // load in this window does the same.
            xmlD.XmlResolver = null;
            xmlD.Load(file);

            XmlNodeList protocolNodeList = xmlD.SelectNodes("root/protocol");
            foreach (XmlNode protocolNode in protocolNodeList)
            {
                // Level-1 node for a protocol. It has an empty parent name, and the selection
                // handler acts only on level 2, so selecting a protocol rebuilds nothing.
                ProtocolTree protocol = new ProtocolTree(protocolNode.Attributes["Name"].Value, protocolNode.Attributes["Name"].Value, "", 1);
                protocol.SetResourceReference(FrameworkElement.StyleProperty, "CloudChartTreeItemViewStyle");
                protocol.Cursor = Cursors.Hand;
                XmlNodeList messageNodeList = protocolNode.SelectNodes("message");
                foreach (XmlNode messageNode in messageNodeList)
                {
                    // Level-2 node for a message. Its label is the message text with everything up
                    // to the protocol name and one separator cut off (see GetMessageName). It
                    // keeps the protocol name as its parent, so the selection handler can rebuild
                    // the resource path.
                    ProtocolTree message = new ProtocolTree(GetMessageName(protocolNode.Attributes["Name"].Value, messageNode.InnerText), messageNode.InnerText, protocolNode.Attributes["Name"].Value, 2);
                    message.SetResourceReference(FrameworkElement.StyleProperty, "CloudChartTreeItemViewStyle");
                    message.Cursor = Cursors.Hand;
                    protocol.Items.Add(message);
                }
                protocolTreeList.Add(protocol);
            }
            // The list becomes ItemsSource, so the tree's Items are these ProtocolTree nodes. The
            // expand and collapse handlers and GetInitList rely on that when they cast items back.
            ProtocolTree.ItemsSource = protocolTreeList;
        }
        /// <summary>
        /// Rebuilds the Message grid for one message. The message file's root/row nodes name
        /// element files, which are drawn one after another in the same grid. The first element
        /// contributes all its rows, including rows 0 and 1. Later elements contribute only rows
        /// numbered 2 and up, placed below the rows already drawn.
        /// </summary>
        private void GetMessageFormat(string protocolName, string elementName)
        {
            Assembly assemBly = Assembly.GetExecutingAssembly();
            Stream file = assemBly.GetManifestResourceStream("Evlelia.CommonTools.MessageFormatQuery.Resources.Files.MessageFormat." + protocolName + "." + elementName +".xml");
            XmlDocument xmlD = new XmlDocument();
            xmlD.XmlResolver = null;
            xmlD.Load(file);

            XmlNodeList elementNodeList = xmlD.SelectNodes("root/row");
            Message.Children.Clear();
            string elementPath = String.Empty;
            // colCount lives across the element loop, so columns are added only when an element is
            // wider than every earlier one in this call.
            int colCount = 0;
            int fieldNum = 0;
            bool lastFlag = false;
            // Grid-row offset of the current element: each of its rows goes to rowSum + rowNum.
            int rowSum = 0;
            int elementIndex = 0;
            int elementCount = elementNodeList.Count;
            // Tags restart from 0 with fieldNum on every rebuild, matching GetFieldDescription's
            // fieldN, which also starts at 0.
            fieldDic.Clear();
            mappingDic = new Dictionary<double, int>();
            foreach (XmlNode elementNode in elementNodeList)
            {
                fieldDic.Add(elementIndex, new Dictionary<string, int>());
                elementPath = protocolName + "." + elementNode.InnerText;

                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(assemBly.GetManifestResourceStream("Evlelia.CommonTools.MessageFormatQuery.Resources.Files.MessageFormat." + elementPath + ".xml"));
                XmlNodeList messageNodeList = xmlDoc.SelectNodes("root/messageFormat/row");
                XmlNode messageFormatNode = xmlDoc.SelectSingleNode("root/messageFormat");
                int rowNum = 0;
                int messageRowCount = messageNodeList.Count;
                // Count is the element's column total. Column 0 and the last two columns never get
                // a computed span; data cells are columns 1 to Count-3.
                int messageColCount = int.Parse(messageFormatNode.Attributes["Count"].Value);
                int colNum = 0;
                for (; colCount < messageColCount; colCount++)
                {
                    ColumnDefinition col = new ColumnDefinition();
                    col.Width = GridLength.Auto;
                    Message.ColumnDefinitions.Add(col);
                }
                foreach (XmlNode messageNode in messageNodeList)
                {
                    rowNum = int.Parse(messageNode.Attributes["Number"].Value);
                    // Worked example: if the first element has rows 0–5, rowSum becomes 4 after
                    // it. A second element then skips its rows 0 and 1, and its row 2 lands on
                    // grid row 6, directly below.
                    if (rowSum == 0 || rowNum >= 2)
                    {
                        RowDefinition rowDef = new RowDefinition();
                        rowDef.Height = GridLength.Auto;
                        Message.RowDefinitions.Add(rowDef);

                        XmlNodeList columnNodeList = messageNode.SelectNodes("column");
                        int rowSpan = 1;
                        // Row spans are looked for only on interior rows (not row 1 or the last
                        // row) that hold exactly two columns. CalculateRowspan then counts the
                        // following rows that can merge into this one.
                        if (rowNum > 1 && rowNum < messageRowCount - 1 && columnNodeList.Count == 2)
                        {
                            CalculateRowspan(messageNode, ref rowSpan);
                        }
                        // Reset once per row, not per cell (see the field's comment).
                        colSpan = 1;
                        foreach (XmlNode columnNode in columnNodeList)
                        {
                            colNum = int.Parse(columnNode.Attributes["Number"].Value);
                            // A data cell spans up to the next column's Number, or, when it is the
                            // row's last column, up to column Count-2. Example: with Count 34,
                            // cells numbered 1 and 17 both get span 16 (17-1, and 34-1-17).
                            if (rowNum > 1 && colNum > 0 && colNum < messageColCount - 2)
                            {
                                XmlNode tempNode = null;
                                try
                                {
                                    tempNode = columnNode.NextSibling;
                                }
                                catch (Exception)
                                {
                                    tempNode = null;
                                }
                                if (tempNode != null)
                                {
                                    colSpan = int.Parse(tempNode.Attributes["Number"].Value) - colNum;
                                }
                                else
                                {
                                    colSpan = messageColCount - 1 - colNum;
                                }
                            }

                            Grid gdfor = new Grid();
                            gdfor.Margin = new Thickness(0);
                            gdfor.HorizontalAlignment = HorizontalAlignment.Stretch;
                            gdfor.VerticalAlignment = VerticalAlignment.Stretch;
                            gdfor.IsHitTestVisible = true;
                            if (rowNum > 1 && colNum > 0 && colNum < messageColCount - 2)
                            {
                                gdfor.Cursor = Cursors.Hand;
                            }
                            // A transparent background, unlike a null one, lets the whole cell
                            // area take mouse clicks for gdfor_MouseDown.
                            gdfor.Background = Brushes.Transparent;
                            //Content
                            TextBlock tb = new TextBlock();
                            tb.Margin = new Thickness(2, 2, 2, 2);
                            tb.FontSize = 12;
                            tb.Text = columnNode.InnerText;

                            string rowContent;
                            // Texts of the form "+...+" are layout markers. They draw only a
                            // Border, with no text, no tag and no click handler. Most start at
                            // colNum and span Count-colNum-1 columns, stopping before the last
                            // column; at Count 34 and column 1 that is 32 columns.
                            if (tb.Text == "+empty+end+")
                            {
                                Border border = new Border();
                                // This marker closes a region with a thick top. It also gets a
                                // thick bottom unless it is in the last element or the message
                                // name contains BGP_OPEN.
                                if (elementIndex == elementCount - 1)
                                {
                                    border.BorderThickness = new Thickness(1, 2, 0, 0);
                                }
                                else if (elementName.ToUpper().Contains("BGP_OPEN"))
                                {
                                    border.BorderThickness = new Thickness(1, 2, 0, 0);
                                }
                                else
                                {
                                    border.BorderThickness = new Thickness(1, 2, 0, 2);
                                }
                                border.SetResourceReference(Border.StyleProperty, "BorderDefaultBrush");
                                Grid.SetColumn(border, colNum);
                                Grid.SetRow(border, rowSum + rowNum);
                                Grid.SetColumnSpan(border, messageColCount - colNum - 1);
                                Message.Children.Add(border);
                            }
                            else if (tb.Text == "+empty+midend+")
                            {
                                Border border = new Border();
                                border.BorderThickness = new Thickness(1, 0, 0, 0);
                                border.SetResourceReference(Border.StyleProperty, "BorderDefaultBrush");
                                Grid.SetColumn(border, colNum);
                                Grid.SetRow(border, rowSum + rowNum);
                                Grid.SetColumnSpan(border, messageColCount - colNum - 1);
                                Message.Children.Add(border);
                            }
                            else if (tb.Text == "+start+empty+midend+")
                            {
                                Border border = new Border();
                                border.BorderThickness = new Thickness(1, 0, 0, 1);
                                border.SetResourceReference(Border.StyleProperty, "BorderDefaultBrush");
                                Grid.SetColumn(border, colNum);
                                Grid.SetRow(border, rowSum + rowNum);
                                Grid.SetColumnSpan(border, messageColCount - colNum - 1);
                                Message.Children.Add(border);
                            }
                            else if (tb.Text == "+mid+empty+midend+")
                            {
                                Border border = new Border();
                                border.BorderThickness = new Thickness(1, 2, 0, 1);
                                border.SetResourceReference(Border.StyleProperty, "BorderDefaultBrush");
                                Grid.SetColumn(border, colNum);
                                Grid.SetRow(border, rowSum + rowNum);
                                Grid.SetColumnSpan(border, messageColCount - colNum - 1);
                                Message.Children.Add(border);
                            }
                            else if (tb.Text == "+empty+mid+")
                            {
                                // This marker draws two borders. One is a bottom line starting at
                                // column 1; the other is a top-and-right frame starting at colNum,
                                // whose top is 2 on row 2 and 1 elsewhere. It sets lastFlag, so
                                // the next text cell in a column above 0 gets only thick left and
                                // right sides, even on a later row.
                                Border border = new Border();
                                border.BorderThickness = new Thickness(0, 0, 0, 1);
                                border.SetResourceReference(Border.StyleProperty, "BorderDefaultBrush");
                                Grid.SetColumn(border, 1);
                                Grid.SetRow(border, rowSum + rowNum);
                                Grid.SetColumnSpan(border, messageColCount - colNum - 1);
                                Message.Children.Add(border);

                                Border border2 = new Border();
                                if (rowNum == 2)
                                {
                                    border2.BorderThickness = new Thickness(0, 2, 2, 0);
                                }
                                else
                                {
                                    border2.BorderThickness = new Thickness(0, 1, 2, 0);
                                }
                                border2.SetResourceReference(Border.StyleProperty, "BorderDefaultBrush");
                                Grid.SetColumn(border2, colNum);
                                Grid.SetRow(border2, rowSum + rowNum);
                                Grid.SetColumnSpan(border2, messageColCount - colNum - 1);
                                Message.Children.Add(border2);
                                lastFlag = true;
                            }
                            else if (tb.Text == "+start+with+last+")
                            {
                                // This marker spans colSpan, the value left over from the last
                                // data cell computed in this row. It gets a thick bottom only on
                                // the element's last row.
                                Border border = new Border();
                                if (rowNum == messageRowCount - 1)
                                {
                                    border.BorderThickness = new Thickness(2, 0, 1, 2);
                                }
                                else
                                {
                                    border.BorderThickness = new Thickness(2, 0, 1, 1);
                                }
                                border.SetResourceReference(Border.StyleProperty, "BorderDefaultBrush");
                                Grid.SetColumn(border, colNum);
                                Grid.SetRow(border, rowSum + rowNum);
                                Grid.SetColumnSpan(border, colSpan);
                                Message.Children.Add(border);
                            }
                            else if (tb.Text == "+empty+each+")
                            {
                                // Unlike the other markers, this one covers only its own column.
                                Border border = new Border();
                                border.BorderThickness = new Thickness(0, 2, 1, 0);
                                border.SetResourceReference(Border.StyleProperty, "BorderDefaultBrush");
                                Grid.SetColumn(border, colNum);
                                Grid.SetRow(border, rowSum + rowNum);
                                Message.Children.Add(border);
                            }
                            else
                            {
                                // Turns the cell text into a field name. Ellipses are removed
                                // first, then the first parenthesised part: "Length (16)…" becomes
                                // "Length".
                                rowContent = tb.Text.Replace("...", "").Replace("…", "").Trim();
                                if (rowContent.IndexOf("(") >= 0 && rowContent.IndexOf(")") >= 0)
                                    rowContent = rowContent.Remove(rowContent.IndexOf("("), rowContent.IndexOf(")") - rowContent.IndexOf("(") + 1).Trim();
                                // Only named data cells get a tag. Header rows, column 0 and blank
                                // cells stay untagged, so clicking them changes nothing in the
                                // description table.
                                if (rowNum > 1 && colNum > 0 && !string.IsNullOrWhiteSpace(rowContent))
                                {
                                    // These two fragments are one field split across cells. Both
                                    // take the tag already stored for "Unicast-RP-Address" in this
                                    // element, so that name must appear earlier in the same
                                    // element.
                                    if (tb.Text == "Unicast- . . ." || tb.Text == ". . . RP-Address(2)")
                                    {
                                        //特殊处理：Anycast RP Prefix-Options
                                        tb.Tag = fieldDic[elementIndex]["Unicast-RP-Address"];
                                    }
                                    else if (fieldDic[elementIndex].ContainsKey(rowContent))
                                    {
                                        tb.Tag = fieldDic[elementIndex][rowContent];
                                    }
                                    else
                                    {
                                        tb.Tag = fieldNum;
                                        fieldDic[elementIndex].Add(rowContent, fieldNum);
                                        fieldNum++;
                                    }
                                }
                                tb.Foreground = normalBrush;
                                tb.HorizontalAlignment = HorizontalAlignment.Center;
                                tb.VerticalAlignment = VerticalAlignment.Center;
                                Grid.SetColumn(tb, 0);
                                Grid.SetRow(tb, 0);
                                gdfor.Children.Add(tb);

                                //Border
                                Border border = new Border();
                                border.SetResourceReference(Border.StyleProperty, "BorderDefaultBrush");
                                // Header rows, column 0 and the last column are drawn with no cell
                                // border; every other cell takes its sides from
                                // CalculateThickness.
                                if (rowNum == 0 || rowNum == 1 || colNum == 0 || colNum == messageColCount - 1)
                                {
                                    border.BorderThickness = new Thickness(0, 0, 0, 0);
                                }
                                else
                                {
                                    border.BorderThickness = CalculateThickness(rowNum, colNum, messageRowCount, messageColCount, tb.Text, colSpan,rowSum);
                                }
                                if (lastFlag && colNum > 0)
                                {
                                    border.BorderThickness = new Thickness(2, 0, 2, 0);
                                    lastFlag = false;
                                }
                                gdfor.Children.Add(border);
                                // Every text cell gets the click handler, but gdfor_MouseDown acts
                                // only when the cell's TextBlock carries a tag.
                                gdfor.MouseDown += new System.Windows.Input.MouseButtonEventHandler(gdfor_MouseDown);
                                Grid.SetColumn(gdfor, colNum);
                                Grid.SetRow(gdfor, rowSum + rowNum);
                                // Spans are set only when colSpan is not 1, and a row span is set
                                // only together with a column span. When the row span reaches the
                                // element's last row, the cell adds its own thick bottom line.
                                if (colSpan != 1)
                                {
                                    Grid.SetColumnSpan(gdfor, colSpan);
                                    if (rowSpan != 1)
                                    {
                                        Grid.SetRowSpan(gdfor, rowSpan);
                                        if (rowNum + rowSpan == messageRowCount)
                                        {
                                            Border border2 = new Border();
                                            border2.BorderThickness = new Thickness(0, 0, 0, 2);
                                            border2.SetResourceReference(Border.StyleProperty, "BorderDefaultBrush");
                                            gdfor.Children.Add(border2);
                                        }
                                    }
                                }
                                Message.Children.Add(gdfor);

                                //虚线边框
                                if (colNum == 0 && IsDotLine(tb.Text))
                                {

                                    Border border2 = new Border();
                                    border2.BorderThickness = new Thickness(2, 0, 2, 0);
                                    border2.SetResourceReference(Border.StyleProperty, "BorderDottedBrush");
                                    if (rowNum == messageRowCount - 1)
                                    {
                                        Border border3 = new Border();
                                        border3.BorderThickness = new Thickness(0, 0, 0, 2);
                                        border3.SetResourceReference(Border.StyleProperty, "BorderDefaultBrush");
                                        Grid.SetColumn(border3, colNum + 1);
                                        Grid.SetRow(border3, rowSum + rowNum);
                                        Grid.SetColumnSpan(border3, messageColCount - 2);
                                        Message.Children.Add(border3);
                                    }
                                    Grid.SetColumn(border2, colNum + 1);
                                    Grid.SetRow(border2, rowSum + rowNum);
                                    Grid.SetColumnSpan(border2, messageColCount - 2);
                                    Message.Children.Add(border2);
                                }
                            }
                        }
                    }
                }
                // Each later element skips its two header rows, so the offset grows by that
                // element's row count minus 2.
                rowSum = rowSum + messageRowCount - 2;
                elementIndex++;
            }

            #region 动态报文的虚线框调整
            // These messages get extra frame borders at fixed grid rows and columns, added after
            // all elements are drawn so they sit on top.
            if (elementName == "02-IPSEC_ESP")
            {
                //虚线框
                Border border2 = new Border();
                border2.BorderThickness = new Thickness(2, 0, 1, 1);
                border2.SetResourceReference(Border.StyleProperty, "BorderDefaultBrush");
                Grid.SetColumn(border2, 1);
                Grid.SetRow(border2, 6);
                Grid.SetColumnSpan(border2, 8);
                Border border3 = new Border();
                border3.BorderThickness = new Thickness(2, 0, 1, 0);
                border3.SetResourceReference(Border.StyleProperty, "BorderDefaultBrush");
                Grid.SetColumn(border3, 1);
                Grid.SetRow(border3, 7);
                Grid.SetColumnSpan(border3, 16);
                Message.Children.Add(border2);
                Message.Children.Add(border3);
            }
            else if (elementName == "01-DHCPv6_Relay-Forward" || elementName == "02-DHCPv6_Relay-Reply")
            {
                //虚线框
                Border border2 = new Border();
                border2.BorderThickness = new Thickness(2, 0, 1, 1);
                border2.SetResourceReference(Border.StyleProperty, "BorderDefaultBrush");
                Grid.SetColumn(border2, 1);
                Grid.SetRow(border2, 6);
                Grid.SetColumnSpan(border2, 16);
                Border border3 = new Border();
                border3.BorderThickness = new Thickness(2, 0, 1, 0);
                border3.SetResourceReference(Border.StyleProperty, "BorderDefaultBrush");
                Grid.SetColumn(border3, 1);
                Grid.SetRow(border3, 10);
                Grid.SetColumnSpan(border3, 16);
                Message.Children.Add(border2);
                Message.Children.Add(border3);
            }
            #endregion

        }

        /// <summary>
        /// Rebuilds the FieldDescription grid for the same message from the fieldDescription table
        /// of each element file. Only the first element shows its header row 0; rows of later
        /// elements start at 1 and go below the rows already there. The TextBoxes of each
        /// non-header row share tag fieldN, which counts rows across elements from 0, matching the
        /// tags GetMessageFormat gives distinct field names.
        /// </summary>
        private void GetFieldDescription(string protocolName, string elementName)
        {
            Assembly assemBly = Assembly.GetExecutingAssembly();
            Stream file = assemBly.GetManifestResourceStream("Evlelia.CommonTools.MessageFormatQuery.Resources.Files.MessageFormat." + protocolName + "." + elementName + ".xml");
            XmlDocument xmlD = new XmlDocument();
            xmlD.XmlResolver = null;
            xmlD.Load(file);

            XmlNodeList elementNodeList = xmlD.SelectNodes("root/row");
            FieldDescription.Children.Clear();
            string elementPath = String.Empty;
            int fieldN = 0;
            int rowSum = 0;
            foreach (XmlNode elementNode in elementNodeList)
            {

                elementPath = protocolName + "." + elementNode.InnerText;
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(assemBly.GetManifestResourceStream("Evlelia.CommonTools.MessageFormatQuery.Resources.Files.MessageFormat." + elementPath + ".xml"));
                XmlNodeList fieldDNodeList = xmlDoc.SelectNodes("root/fieldDescription/row");
                int rowNum = 0;
                int fieldRowCount = fieldDNodeList.Count;
                foreach (XmlNode fieldDNode in fieldDNodeList)
                {
                    rowNum = int.Parse(fieldDNode.Attributes["Number"].Value);
                    // Example: a first element with rows 0–4 leaves rowSum at 4, so the next
                    // element's row 1 goes to grid row 5.
                    if (rowNum != 0 || rowSum == 0)
                    {
                        RowDefinition rowDef = new RowDefinition();
                        rowDef.Height = GridLength.Auto;
                        FieldDescription.RowDefinitions.Add(rowDef);

                        XmlNodeList columnNodeList = fieldDNode.SelectNodes("column");
                        int colNum = 0;
                        foreach (XmlNode columnNode in columnNodeList)
                        {
                            colNum = int.Parse(columnNode.Attributes["Number"].Value);

                            TextBox tb = new TextBox();
                            // All cells of one description row share a tag, so a three-column row
                            // yields three matching TextBoxes. The click and scroll handlers rely
                            // on this when they count to the third match.
                            if (rowNum > 0)
                            {
                                tb.Tag = fieldN; //for tag
                            }
                            tb.Margin = new Thickness(2, 2, 2, 2);
                            tb.FontSize = 12;
                            tb.TextWrapping = TextWrapping.WrapWithOverflow;
                            tb.Text = columnNode.InnerText;
                            tb.Height = Double.NaN;
                            tb.Width = Double.NaN;
                            /*设置文本框只读*/
                            tb.Background = Brushes.Transparent;
                            tb.BorderBrush = Brushes.Transparent;
                            tb.IsReadOnly = true;
                            /*-End-*/
                            /*设置文本框颜色和起始样式*/                            
                            tb.Foreground = normalBrush;
                            tb.HorizontalAlignment = HorizontalAlignment.Left;
                            tb.VerticalAlignment = VerticalAlignment.Top;
                            /*-End*/
                            if (colNum == 0)
                            {
                                tb.MaxWidth = 100;
                            }
                            if (colNum == 1)
                            {
                                tb.MaxWidth = 50;
                            }
                            Grid.SetColumn(tb, colNum);
                            Grid.SetRow(tb, rowSum + rowNum);
                            // 为每个单元格的读写视图创建一个边框

                            Border border = new Border();
                            border.SetResourceReference(Border.StyleProperty, "BorderDefaultBrush");
                            border.HorizontalAlignment = HorizontalAlignment.Stretch;
                            border.VerticalAlignment = VerticalAlignment.Stretch;
                            // The frame assumes three columns: column 0 carries the thick left
                            // edge and column 2 the thick right edge. The header row has a thick
                            // top and bottom, each element's last row a thick bottom, and the
                            // other rows a thin bottom.
                            if (rowNum == 0)
                            {
                                tb.FontWeight = FontWeights.Bold;
                                if (colNum == 0)
                                {
                                    border.BorderThickness = new Thickness(2, 2, 1, 2);
                                }
                                else if (colNum == 2)
                                {
                                    border.BorderThickness = new Thickness(1, 2, 2, 2);
                                }
                                else
                                {
                                    border.BorderThickness = new Thickness(0, 2, 0, 2);
                                }


                            }
                            else if (rowNum == fieldRowCount - 1)
                            {
                                if (colNum == 0)
                                {
                                    border.BorderThickness = new Thickness(2, 0, 1, 2);
                                }
                                else if (colNum == 2)
                                {
                                    border.BorderThickness = new Thickness(1, 0, 2, 2);
                                }
                                else
                                {
                                    border.BorderThickness = new Thickness(0, 0, 0, 2);
                                }
                            }
                            else
                            {
                                if (colNum == 0)
                                {
                                    border.BorderThickness = new Thickness(2, 0, 1, 1);
                                }
                                else if (colNum == 2)
                                {
                                    border.BorderThickness = new Thickness(1, 0, 2, 1);
                                }
                                else
                                {
                                    border.BorderThickness = new Thickness(0, 0, 0, 1);
                                }
                            }

                            Grid.SetColumn(border, colNum);
                            Grid.SetRow(border, rowSum + rowNum);
                            FieldDescription.Children.Add(tb);
                            FieldDescription.Children.Add(border);
                        }
                        // The number advances once per shown non-header row, not once per cell.
                        if (rowNum > 0)
                        {
                            fieldN++;
                        }
                    }
                }
                // Each later element skips its row 0, so the offset grows by its row count minus
                // 1.
                rowSum = rowSum + fieldRowCount - 1;

            }
        }

        #region 获取要素名
        /// <summary>
        /// Returns the text after the first occurrence of parentName plus one separator character.
        /// Example: parent "ABC" and message "01-ABC_Hello" give IndexOf 3, start 3+3+1 = 7, result
        /// "Hello".
        /// </summary>
        private string GetMessageName(string parentName, string messageName)
        {
            return messageName.Substring(messageName.IndexOf(parentName) + parentName.Length + 1);
        }
        #endregion
        #region 判断是否为虚线行
        /// <summary>
        /// Returns true when the text holds no digit at all, the empty string included. Callers use
        /// it to mark dotted rows and, negated, to find continuation rows in CalculateRowspan.
        /// </summary>
        private bool IsDotLine(string rowContent)
        {
            Regex rx = new Regex(@"\d+");
            if (rx.IsMatch(rowContent))
            {
                return false;
            }
            return true;
        }
        #endregion
        #region 计算是否有上下行可以合并
        /// <summary>
        /// Walks the following sibling rows in turn. Each one with a single child node whose text
        /// contains a digit adds 1 to rowSpan, and the walk stops at the first row that fails.
        /// Example: a two-column row followed by two such rows and then a wider row ends with
        /// rowSpan 3.
        /// </summary>
        private void CalculateRowspan(XmlNode curNode, ref int rowSpan)
        {
            XmlNode lastNode = null;
            try
            {
                lastNode = curNode.NextSibling;
            }
            catch (Exception)
            {
                lastNode = null;
            }
            if (lastNode != null && lastNode.ChildNodes.Count == 1 && !IsDotLine(lastNode.ChildNodes[0].InnerText))
            {
                rowSpan++;
                CalculateRowspan(lastNode, ref rowSpan);
            }
        }
        #endregion
        #region 设置边框
        /// <summary>
        /// Adds five four-value arrays in Thickness order (left, top, right, bottom). The base
        /// gives non-blank text a thin top and right, row 2 adjusts the top, column 1 adds a thick
        /// left, the last row a thick bottom, and reaching the right edge an extra right. Example:
        /// non-blank text on row 2 of the first element, column 1, spanning to the edge:
        /// {0,1,1,0}+{0,1,0,0}+{2,0,0,0}+{0,0,1,0} = (2,2,2,0).
        /// </summary>
        private Thickness CalculateThickness(int rowNum, int colNum, int rowCount, int colCount, string content, int colSpan, int beforeCount)
        {
            int[] valueArray;
            if (string.IsNullOrWhiteSpace(content))
            {
                valueArray = new int[] { 0, 0, 0, 0 };
            }
            else
            {
                valueArray = new int[] { 0, 1, 1, 0 };
            }

            int[] rowNumArray;
            if (rowNum == 2)
            {
                if (beforeCount == 0)
                {
                    rowNumArray = new int[] { 0, 1, 0, 0 };
                }
                else
                {
                    // For a later element, -1 cancels the base top line of a non-blank row-2 cell,
                    // leaving a top of 0.
                    rowNumArray = new int[] { 0, -1, 0, 0 };
                }
            }
            else
            {
                rowNumArray = new int[] { 0, 0, 0, 0 };
            }

            int[] colNumArray;
            if (colNum == 1)
            {
                colNumArray = new int[] { 2, 0, 0, 0 };
            }
            else
            {
                colNumArray = new int[] { 0, 0, 0, 0 };
            }

            int[] rowCountArray;
            if (rowNum == rowCount - 1)
            {
                rowCountArray = new int[] { 0, 0, 0, 2 };
            }
            else
            {
                rowCountArray = new int[] { 0, 0, 0, 0 };
            }

            int[] colCountArray;
            // The cell reaches the right edge when it ends at column Count-1, the column no data
            // cell starts in.
            if (colNum + colSpan == colCount - 1)
            {
                colCountArray = new int[] { 0, 0, 1, 0 };
            }
            else
            {
                colCountArray = new int[] { 0, 0, 0, 0 };
            }
            Thickness t = new Thickness(valueArray[0] + rowNumArray[0] + rowCountArray[0] + colNumArray[0] + colCountArray[0], valueArray[1] + rowNumArray[1] + rowCountArray[1] + colNumArray[1] + colCountArray[1], valueArray[2] + rowNumArray[2] + rowCountArray[2] + colNumArray[2] + colCountArray[2], valueArray[3] + rowNumArray[3] + rowCountArray[3] + colNumArray[3] + colCountArray[3]);
            return t;
        }
        #endregion
        #region 协议树选择模块触发事件
        /// <summary>
        /// Only message nodes (level 2) rebuild the two grids. The parent protocol name gets the
        /// same normalization as in GetInitList before it becomes part of resource names.
        /// </summary>
        private void ProtocolTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (((sender as TreeView).SelectedItem as ProtocolTree).NodeLevel == 2)
            {
                GetMessageFormat(((sender as TreeView).SelectedItem as ProtocolTree).ParentName.Replace("-", "").Replace("+", "").Replace("802.", "p802").Replace(" ", ""), ((sender as TreeView).SelectedItem as ProtocolTree).Description);
                GetFieldDescription(((sender as TreeView).SelectedItem as ProtocolTree).ParentName.Replace("-", "").Replace("+", "").Replace("802.", "p802").Replace(" ", ""), ((sender as TreeView).SelectedItem as ProtocolTree).Description);
            }
        }
        #endregion
        /// <summary>
        /// The expand and collapse buttons are part of the tree's template, so they are looked up
        /// by name in its visual tree once the layout has loaded, and then their clicks are wired.
        /// </summary>
        private void LayoutRoot_Loaded(object sender, RoutedEventArgs e)
        {
            Button expand = Evlelia.CommonTools.MessageFormatQuery.Util.ViewHelper.FindVisualChild<Button>(ProtocolTree, "ExpandTreeButton");
            Button collapse = Evlelia.CommonTools.MessageFormatQuery.Util.ViewHelper.FindVisualChild<Button>(ProtocolTree, "CollapseTreeButton");
            expand.Click += new RoutedEventHandler(expand_MouseDown);
            collapse.Click += new RoutedEventHandler(collapse_MouseDown);
        }
        /// <summary>
        /// Only top-level protocol nodes are expanded or collapsed; message nodes have no children
        /// of their own.
        /// </summary>
        private void expand_MouseDown(object sender, RoutedEventArgs e)
        {
            foreach (ProtocolTree protocol in ProtocolTree.Items)
            {
                protocol.IsExpanded = true;
            }
        }
        private void collapse_MouseDown(object sender, RoutedEventArgs e)
        {
            foreach (ProtocolTree protocol in ProtocolTree.Items)
            {
                protocol.IsExpanded = false;
            }
        }
        #region 字段介绍冻结列相关方法这样话冻结列用Grid布局
        /// <summary>
        /// Paints a TextBlock and every description TextBox with the same tag using the system
        /// highlight-text brush. Unlike gdfor_MouseDown, it neither restores the earlier highlight
        /// nor scrolls.
        /// </summary>
        private void tb_MouseDown(object sender, MouseButtonEventArgs e)
        {
            int tag = (int)(sender as TextBlock).Tag;
            (sender as TextBlock).Foreground = SystemColors.HighlightTextBrush;
            foreach (object o in FieldDescription.Children)
            {
                if (o is TextBox && (o as TextBox).Tag != null && (int)(o as TextBox).Tag == tag)
                {
                    (o as TextBox).Foreground = SystemColors.HighlightTextBrush;
                }
            }
        }
        /// <summary>
        /// Handles a click on a diagram cell. It restores the previous highlight, highlights the
        /// cell's TextBlock and every description TextBox with the same tag, records them for the
        /// next reset, and scrolls the table to that row.
        /// </summary>
        private void gdfor_MouseDown(object sender, MouseButtonEventArgs e)
        {
            foreach (Object obj in (sender as Grid).Children)
            {
                if (obj is TextBlock && (obj as TextBlock).Tag != null)
                {
                    if (lastMgeTbk != null) lastMgeTbk.Foreground = normalBrush;
                    if (lastTbxList.Count != 0)
                    {
                        foreach (TextBox tb in lastTbxList)
                        {
                            tb.Foreground = normalBrush;
                        }
                        lastTbxList.Clear();
                    }
                    lastMgeTbk = (obj as TextBlock);
                    int tag = (int)(obj as TextBlock).Tag;
                    (obj as TextBlock).Foreground = highlightBrush;
                    int i = 0;
                    double height = 0;
                    foreach (Object o in FieldDescription.Children)
                    {
                        if (o is TextBox)
                        {
                            // The first TextBox among the children comes from the header row; its
                            // height serves as a one-line margin when scrolling.
                            if (height == 0) height = (o as TextBox).ActualHeight;
                            if ((o as TextBox).Tag != null && (int)(o as TextBox).Tag == tag)
                            {
                                (o as TextBox).Foreground = highlightBrush;
                                lastTbxList.Add((o as TextBox));
                                i++;
                                // The third TextBox with the tag is the last column of its
                                // description row. Its offset relative to the FieldDescription
                                // grid, minus one line, scrolls the row to one line below the top
                                // of the view.
                                if (i == 3)
                                {
                                    Vector vec = VisualTreeHelper.GetOffset(o as TextBox);
                                    ScrollViewerFdp.ScrollToVerticalOffset(vec.Y - height);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Picks the normal text brush for the skin name from Helper.LoadConfigFile; unknown names
        /// fall back to black.
        /// </summary>
        private Brush GetDynamicNormalBrush()
        {
            switch (Helper.LoadConfigFile())
            {
                case "Metal": return Brushes.Black;
                case "StarrySkin": return Brushes.MediumTurquoise;
                case "LanXiang": return Brushes.DodgerBlue;
                case "Watch": return Brushes.DarkGreen;
                case "Digital": return Brushes.DodgerBlue;
                case "Purple": return Brushes.Purple;
                default: return Brushes.Black;
            }
        }

        /// <summary>
        /// Highlight is white for StarrySkin and red for every other name, including Purple, which
        /// has no case of its own.
        /// </summary>
        private Brush GetDynamicHighlightBrush()
        {
            switch (Helper.LoadConfigFile())
            {
                case "Metal": return Brushes.Red;
                case "StarrySkin": return Brushes.White;
                case "LanXiang": return Brushes.Red;
                case "Watch": return Brushes.Red;
                case "Digital": return Brushes.Red;
                default: return Brushes.Red;
            }
        }
        #endregion
        #region 滚轴改变触发事件
        /// <summary>
        /// Keeps the description table in step with diagram scrolling. It finds the tag of the
        /// field now near the top of the diagram, then scrolls the table to that field's row.
        /// </summary>
        private void ScrollViewerMge_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            int fieldDescTag = -1;
            double lastTextHeight = 0;
            double vOffset = ScrollViewerMge.VerticalOffset;
            double sHeight = ScrollViewerMge.ScrollableHeight;
            foreach (object o in Message.Children)
            {
                if (o is Grid)
                {
                    // Cells were added row by row, so this picks the first cell Grid whose top is
                    // at most 30 units above the visible top and which holds a tagged TextBlock.
                    if (VisualTreeHelper.GetOffset(o as Grid).Y + 30 >= vOffset)
                    {
                        foreach (object go in (o as Grid).Children)
                        {
                            if (go is TextBlock && (go as TextBlock).Tag != null)
                            {
                                fieldDescTag = (int)(go as TextBlock).Tag;
                                break;
                            }
                        }
                    }
                    if (fieldDescTag != -1) break;
                }
            }
            int colNum = 0;
            // If no tag was found, fieldDescTag stays -1; description tags start at 0, so nothing
            // matches and the table does not scroll.
            foreach (object o in FieldDescription.Children)
            {
                if (o is TextBox)
                {
                    if (lastTextHeight == 0) lastTextHeight = (o as TextBox).ActualHeight;
                    if ((o as TextBox).Tag != null && (int)(o as TextBox).Tag == fieldDescTag)
                    {
                        colNum++;
                        if (colNum == 3)
                        {
                            Vector vfdp = VisualTreeHelper.GetOffset(o as TextBox);
                            //下移动解决方案          
                            if (vOffset != 0 && vOffset == sHeight)
                            {
                                ScrollViewerFdp.ScrollToEnd();
                                break;
                            }
                            else
                            {
                                ScrollViewerFdp.ScrollToVerticalOffset(vfdp.Y - lastTextHeight);
                                break;
                            }
                        }
                    }
                }
            }

        }

        #endregion
        #region 关闭按钮点击事件
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        #endregion

        private void miniMize_Click_2(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

    }
}
