/*
 * Drives the chart detail window: the constructor builds the chart-type tree and a read-only
 * RichTextBox, InitParam loads a chart image from the chart folder under the application base
 * directory and shows the current hotspot's notes, and two mouse commands turn pointer positions
 * into hotspot lookups. The move command caches the hotspot under the pointer and signals a hit
 * through HandCursor. The down command reads that cursor and the cached hotspot, so a move must
 * run before a click. Notes text is rewritten into simple <p>/<b> markup and then parsed back into
 * FlowDocument paragraphs and image blocks, with image_Loaded widening the page to fit.
 */
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Evlelia.CloudChart.Model;
using Evlelia.CloudChart.Model.CloudChartTree;
using Evlelia.CloudChart.View;
using Evlelia.Common.Model;
using Evlelia.Common.Model.CustomException;
using Evlelia.Common.Model.LocalResource;
using Evlelia.Common.ServicesExport.Interface;
using Evlelia.Common.Services.Inerfaces;
using log4net;
using Microsoft.Practices.ServiceLocation;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Xml;
using Reader = System.Xml.XmlReader;

namespace Evlelia.CloudChart.ViewModel
{
    public class CloudChartDetailImageViewModel : GalaSoft.MvvmLight.ViewModelBase
    {
        private static readonly ILog Lgr = LogManager.GetLogger(typeof(CloudChartDetailImageViewModel));
        public Window Win { get; private set; }

        /// <summary>
        /// These services are static, so each constructed instance replaces them for every
        /// instance.
        /// </summary>
        private static IValidateService _validateService;
        private static IUserRecordService _userRecordService;
        private static INotifyService _notifyService;

        private static bool attachmentHasAdded = false;

        private static bool firstLoadCloudChart = true;
        private bool isStopExportChart = false;        
        /// <summary>
        /// Static page-width floor for the notes document. It is reset to 360 on each bind and
        /// raised by image_Loaded to the widest image loaded. Being static, it is shared across
        /// instances.
        /// </summary>
        private static double MaxWidth;

        private static List<Model.CloudChartType> listCloudChartType;
        private static ObservableCollection<CloudChartTypeViewModel> tempCloudChartTypes;

        /// <summary>
        /// Hotspot found under the pointer by the last mouse move, or null when the pointer is off
        /// every hotspot. The down command copies it into CurrentCloudDetailInfo.
        /// </summary>
        private CloudDetailInfo _cloudDetailInfo;

        /// <summary>
        /// While true, both mouse commands return early, and the down command also shows a notice.
        /// </summary>
        private bool IsExportWord = false;
        private Thread exportSubNodeThread;
        private Thread exportNodeThread;
        private Thread exportAllThread;

        public ObservableCollection<CloudChartTypeViewModel> CloudChartTypes
        {
            get
            {
                return _cloudChartTypes;
            }
            set
            {
                Set(() => CloudChartTypes, ref _cloudChartTypes, value);
            }
        }

        private CloudDetailInfo _currentCloudDetailInfo;
        public CloudDetailInfo CurrentCloudDetailInfo
        {
            get
            {
                return _currentCloudDetailInfo;
            }
            set
            {
                _currentCloudDetailInfo = value;
                RaisePropertyChanged("CurrentCloudDetailInfo");
            }
        }

        private CloudChartDetail _cloudChartDetail;
        public CloudChartDetail SelectCloudChartDetail
        {
            get
            {
                return _cloudChartDetail;
            }
            set
            {
                Set(() => SelectCloudChartDetail, ref _cloudChartDetail, value);
            }
        }

        private Cursor _cursor;
        public Cursor HandCursor
        {
            get { return _cursor; }
            set { _cursor = value; RaisePropertyChanged("HandCursor"); }
        }

        private BitmapImage _imagePath;
        public BitmapImage ImagePath
        {
            get { return _imagePath; }
            set { _imagePath = value; RaisePropertyChanged("ImagePath"); }
        }

        private RichTextBox _richTextBox;
        public RichTextBox RichTextBox
        {
            get
            {
                return _richTextBox;
            }
            set
            {
                _richTextBox = value;
                RaisePropertyChanged("RichTextBox");
            }
        }

        private string _textBlockName;
        public string TextBlockName
        {
            get { return _textBlockName; }
            set { _textBlockName = value; RaisePropertyChanged("TextBlockName"); }
        }
        string serverAttachmentFullName = string.Empty;
        long attachMentSize = 5242880L;
        private ObservableCollection<CloudChartTypeViewModel> _cloudChartTypes = new ObservableCollection<CloudChartTypeViewModel>();

        /// <summary>
        /// Builds one CloudChartTypeViewModel per type from DataBase.ConvertCloudChartType. The
        /// first type is expanded down to its first grandchild, which is selected, so this assumes
        /// the first type has a child that itself has a child. The RichTextBox is only created when
        /// at least one type exists, so with a null or empty list it stays null. Errors are logged,
        /// not rethrown, so a failed load leaves a partly built view model.
        /// </summary>
        public CloudChartDetailImageViewModel(INotifyService notifyService, IUserRecordService userRecordService, IValidateService validateService)
        {
            try
            {

                _notifyService = notifyService;
                _userRecordService = userRecordService;
                _validateService = validateService;
                listCloudChartType = DataBase.ConvertCloudChartType();
                if (listCloudChartType != null && listCloudChartType.Count > 0)
                {
                    // Counter used only to single out the first type for expansion.
                    int typeCount = 0;
                    foreach (var item in listCloudChartType)
                    {
                        typeCount++;
                        var typeViewModel = new CloudChartTypeViewModel(item);
                        if (typeCount == 1)
                        {
                            typeViewModel.IsExpanded = true;
                            typeViewModel.Children[0].IsExpanded = true;
                            typeViewModel.Children[0].Children[0].IsSelected = true;
                        }
                        CloudChartTypes.Add(typeViewModel);
                    }

                    // The notes viewer is created in code, read-only with no context menu, and
                    // styled through the RichTextBoxStyle resource, which is looked up
                    // dynamically.
                    RichTextBox = new RichTextBox();
                    RichTextBox.IsReadOnly = true;
                    RichTextBox.ContextMenu = null;
                    RichTextBox.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
                    RichTextBox.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
                    RichTextBox.Padding = new Thickness(20, 20, 20, 20);
                    RichTextBox.SetResourceReference(RichTextBox.StyleProperty, "RichTextBoxStyle");
                }
            }
            catch (EvleliaException ex)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
            }
        }
       

        /// <summary>
        /// Call after construction to bind the window to one chart and one hotspot. Loading only
        /// happens when both objects are non-null; otherwise just the three properties are set. The
        /// image path is the base directory followed by chart\ and Chart_File.
        /// </summary>
        public void InitParam(CloudChartDetail _SelectCloudChartDetail, CloudDetailInfo _CurrentCloudDetailInfo, string _TextBlockName)
        {
            SelectCloudChartDetail = _SelectCloudChartDetail;
            CurrentCloudDetailInfo = _CurrentCloudDetailInfo;
            TextBlockName = _TextBlockName;

            if (SelectCloudChartDetail != null && CurrentCloudDetailInfo != null)
            {
                var BaseDirectory = AppDomain.CurrentDomain.BaseDirectory;
                var ChartFile = BaseDirectory + "chart\\" + SelectCloudChartDetail.Chart_File;
                ImagePath = new BitmapImage(new Uri(ChartFile, UriKind.Absolute));
                var items = DataBase.ConvertCloudDetailInfo(SelectCloudChartDetail.Chart_Id);

                // Notes are only rendered when present; an empty Note_DescHtml leaves whatever
                // document the RichTextBox already shows.
                if (!string.IsNullOrEmpty(CurrentCloudDetailInfo.Note_DescHtml))
                {
                    BindRichTextBox(CurrentCloudDetailInfo.Note_DescHtml);
                }
            }
        }




        private RelayCommand<MouseEventArgs> _imageMouseMoveCommand;
        /// <summary>
        /// Hit-tests each pointer move by passing the position relative to the image, plus the
        /// image's rendered size, to DataBase.GetCloudDetailInfo together with the selected chart.
        /// The result is kept in _cloudDetailInfo. The cursor becomes Hand on a hit and SizeAll
        /// otherwise, and the down command reads that as its hit flag.
        /// </summary>
        public RelayCommand<MouseEventArgs> ImageMouseMoveCommand
        {
            get
            {
                return _imageMouseMoveCommand ?? (_imageMouseMoveCommand = new RelayCommand<MouseEventArgs>((p) =>
                {
                    try
                    {
                        // Skipped during an export, so the cursor and cached hotspot keep their
                        // last values.
                        if (IsExportWord)
                        {
                            return;
                        }
                        // Before InitParam sets a chart, moves do nothing.
                        if (SelectCloudChartDetail != null)
                        {
                            var img = p.Source as Image;
                            Point pos = p.GetPosition(img);
                            _cloudDetailInfo = DataBase.GetCloudDetailInfo(pos.X, pos.Y, SelectCloudChartDetail, img.ActualWidth, img.ActualHeight);

                            // The cursor property is set through the application dispatcher so the
                            // bound value changes on the UI thread. Invoke blocks until that has
                            // run.
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                if (_cloudDetailInfo != null)
                                {
                                    HandCursor = Cursors.Hand;
                                }
                                else
                                {
                                    HandCursor = Cursors.SizeAll;
                                }
                            });
                        }
                    }
                    catch (EvleliaException ex)
                    {
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
                    }
                    catch (Exception ex)
                    {
                        Lgr.Error(ex.Message);
                    }

                }));
            }
        }

        private RelayCommand<MouseEventArgs> _imageMouseDownCommand;
        /// <summary>
        /// Shows the hotspot found by the last move. A Hand cursor means _cloudDetailInfo was
        /// non-null, so it becomes CurrentCloudDetailInfo and its notes are rendered. Clicks on
        /// empty areas of the image leave the current hotspot unchanged.
        /// </summary>
        public RelayCommand<MouseEventArgs> ImageMouseDownCommand
        {
            get
            {
                return _imageMouseDownCommand ?? (_imageMouseDownCommand = new RelayCommand<MouseEventArgs>((p) =>
                {

                    try
                    {
                        if (IsExportWord)
                        {
                            // During an export, a click shows a notice instead of switching
                            // hotspots.
                            _notifyService.ShowInfo("正在导出云图,请稍候再查看详细信息！", "通知", null);
                            return;
                        }
                        var img = p.Source as Image;
                        // The cursor stands in for a hit flag set by the move command, so this
                        // relies on a move having run over the same spot.
                        if (HandCursor == Cursors.Hand)
                        {
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                CurrentCloudDetailInfo = _cloudDetailInfo;
                                if (!string.IsNullOrEmpty(CurrentCloudDetailInfo.Note_DescHtml))
                                {
                                    BindRichTextBox(CurrentCloudDetailInfo.Note_DescHtml);
                                }
                            });
                        }
                    }
                    catch (EvleliaException ex)
                    {
                        Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
                    }
                    catch (Exception ex)
                    {
                        Lgr.Error(ex.Message);
                    }

                }));
            }
        }

       
        /// <summary>
        /// Renders a notes string into RichTextBox.Document in two passes. First, lines are wrapped
        /// as markup, with the first line bold, and joined. Then the joined string is split at
        /// &lt;/p&gt; and each piece becomes a paragraph or an image block. Only &lt;b&gt;,
        /// &lt;i&gt; and &lt;img are recognised, and bold or italic applies to the whole paragraph
        /// if the tag appears anywhere in it. Failures are logged and leave the previous document
        /// in place.
        /// </summary>
        private void BindRichTextBox(string str)
        {
            try
            {
                // Reset so each new notes document starts from a 360 minimum before its images are
                // measured.
                MaxWidth = 360;
                string[] lines = null;
                // Line ends are detected in the order CRLF, LF, then CR. A single-line string
                // splits on CR into one element, and empty lines are dropped.
                if (str.Contains("\r\n"))
                {
                    lines = str.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                }
                else if (str.Contains("\n"))
                {
                    lines = str.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
                }
                else
                {
                    lines = str.Split(new string[] { "\r" }, StringSplitOptions.RemoveEmptyEntries);
                }
                // An input made only of line breaks splits into an empty array, so this index
                // throws and the catch logs it.
                if (lines[0] != null)
                {
                    // The first line becomes a bold paragraph that acts as the heading.
                    lines[0] = "<p><b>" + lines[0] + "</b></p>";
                }
                for (int i = 1; i < lines.Length; i++)
                {
                    // Whitespace-only lines stay unwrapped, so after joining they become leading
                    // text of the following piece.
                    if (!string.IsNullOrWhiteSpace(lines[i]))
                    {
                        lines[i] = "<p>" + lines[i] + "</p>";
                    }
                }
                StringBuilder sb = new StringBuilder();
                foreach (string s in lines)
                {
                    sb.Append(s);
                }
                str = sb.ToString();
                FlowDocument doc = new FlowDocument();
                // The seed array holds one null, so the first element of the split result is
                // always null and is dropped by the empty check below. Example:
                // <p><b>T</b></p><p>x</p> splits into null, <p><b>T</b>, <p>x and an empty
                // trailing string.
                string[] seedArray = new string[1];
                foreach (var item in StringSplit(str, "</p>", seedArray))
                {
                    if (!string.IsNullOrEmpty(item))
                    {
                        // Pieces without <p>, such as that empty trailing remainder, are ignored.
                        if (item.Length > 0 && item.Contains("<p>"))
                        {
                            Paragraph paragraph = new Paragraph();//创建一个段落               
                            paragraph.FontSize = 15;//设置段落大小
                            string paragraphText = item.Replace("<p>", "");//得到每个段落的全部内容
                            if (item.Contains("<b>"))
                            {
                                paragraph.FontWeight = FontWeights.Bold;
                                paragraphText = paragraphText.Replace("<b>", "");
                                paragraphText = paragraphText.Replace("</b>", "");
                            }
                            if (item.Contains("<i>"))
                            {
                                paragraph.FontStyle = FontStyles.Italic;
                                paragraphText = paragraphText.Replace("<i>", "");
                                paragraphText = paragraphText.Replace("</i>", "");
                            }
                            if (item.Contains("<img"))
                            {
                                string strImagePath = string.Empty;
                                // The image name comes from splitting the piece on '/' and keeping
                                // the last segment that contains .png, minus its last two
                                // characters. For example, a segment made of a.png, a double quote
                                // and a space becomes a.png.
                                string[] pathSegments = item.Split(new char[] { '/' });

                                foreach (var segment in pathSegments)
                                {
                                    if (segment.Contains(".png"))
                                    {
                                        strImagePath = segment.Substring(0, segment.Length - 2);
                                    }
                                }
                                Image img = new Image();
                                img.Stretch = System.Windows.Media.Stretch.None;
                                // The source is a relative URI under chart/. Stretch.None keeps
                                // the image at its natural size, which image_Loaded then measures.
                                string AttachFile = "chart/" + strImagePath;
                                img.Source = new BitmapImage(new Uri(AttachFile, UriKind.Relative));
                                img.Loaded += new RoutedEventHandler(image_Loaded);
                                img.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                                doc.Blocks.Add(new BlockUIContainer(img));
                            }

                            // Image pieces add only the image block; their paragraph is discarded,
                            // so any text in them is not shown.
                            if (!item.Contains("<img"))
                            {
                                // Setting the range text fills the empty paragraph with the
                                // tag-stripped text.
                                TextRange textRange = new TextRange(paragraph.ContentStart, paragraph.ContentEnd);//然后设置paragraph的位置
                                textRange.Text = paragraphText;
                                doc.Blocks.Add(paragraph);
                            }
                        }
                    }
                }

                // The new document replaces the old one in a single assignment, so an earlier
                // failure leaves the old notes visible.
                RichTextBox.Document = doc;
            }
            catch (EvleliaException ex)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
            }
        }

        /// <summary>
        /// Runs as each note image finishes loading. It raises MaxWidth to the widest image since
        /// the last bind and sets that as the document's MinPageWidth. Once images load, the page
        /// is therefore at least as wide as the widest image and at least 360. Example: images 300
        /// and 500 wide leave MinPageWidth at 500.
        /// </summary>
        private void image_Loaded(object sender, RoutedEventArgs e)
        {
            lock (this)
            {
                try
                {
                    if ((sender as Image).ActualWidth > MaxWidth)
                    {
                        MaxWidth = (sender as Image).ActualWidth;
                    }
                    RichTextBox.Document.MinPageWidth = MaxWidth;
                }
                catch (Exception ex)
                {
                    Lgr.Error(ex);
                }
            }
        }



        /// <summary>
        /// Splits strSource at every occurrence of strSplit by recursion, appending each piece to a
        /// copy of attachArray. The text after the last separator, possibly empty, becomes the
        /// final element. Each call copies the array, and the recursion depth is the number of
        /// separators plus one. On any exception it logs and returns null, which makes the caller's
        /// foreach throw into the caller's own catch.
        /// </summary>
        private string[] StringSplit(string strSource, string strSplit, string[] attachArray)
        {
            try
            {
                string[] newattachArray = new string[attachArray.Length + 1];
                attachArray.CopyTo(newattachArray, 0);
                int iIndex = strSource.IndexOf(strSplit, 0);

                //if beyond the range of the string 
                if (iIndex < 0)
                {
                    newattachArray[attachArray.Length] = strSource;
                    return newattachArray;
                }

                //record the splited string and recrusive
                newattachArray[attachArray.Length] = strSource.Substring(0, iIndex);
                // Recurses on the text after the separator, carrying the grown array.
                return StringSplit(strSource.Substring(iIndex + strSplit.Length), strSplit, newattachArray);
            }
            catch (EvleliaException ex)
            {
                Lgr.Error(LocalMessageManager.Instance.GetMessage(ex.ErrorCode));
                return null;
            }
            catch (Exception ex)
            {
                Lgr.Error(ex.Message);
                return null;
            }

        }
    }
}
