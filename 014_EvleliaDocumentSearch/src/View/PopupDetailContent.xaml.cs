/*
 * Detail window showing an item's title and a second line (type, summary or path) in a
 * RichTextBox, with a button that opens the item's link. The constructor picks the second line's
 * label and a mode flag from the window title and the link. It bolds and enlarges the two labels,
 * then colours ranges chosen by ChangeTextColor. Button_Click reads the flag to either write a
 * Windows credential and launch the link, open it in WebContentBrowser, or just launch it. The
 * private FindAllMatchedTextRanges pair finds label text with case-insensitive regex matching, one
 * match per text run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Evlelia.Common.Utils;
using Evlelia.Common.Utils.Credential;
using Evlelia.Common.Utils.Secret;
using Evlelia.DocumentSearch.Model;
using log4net;

namespace Evlelia.DocumentSearch.View
{
    /// <summary>
    /// PopupDetailContent.xaml 的交互逻辑
    /// </summary>
    public partial class PopupDetailContent : Window
    {
        /// <summary>
        /// Link opened by the button. It is passed to Process.Start or to WebContentBrowser.
        /// </summary>
        string strLinkUrl = "";
        string strTitle="";
        string strTag = "";

        /// <summary>
        /// Mode for Button_Click: 0 writes a credential and then launches the link, 1 opens it in
        /// WebContentBrowser, and 2 launches it directly. It is set only in the constructor.
        /// </summary>
        private int webTypeFlag;///< 网站匹配标识

        private static readonly ILog Lgr = LogManager.GetLogger(typeof(PopupDetailContent));

        

        public PopupDetailContent(string path, string title, string url, string wintitle)
        {
            InitializeComponent();

            // Owned by the main window, so it stays above it and closes with it.
            Owner = Application.Current.MainWindow;

            // The window title is shown in tileText and kept in strTag as the first argument to
            // WebContentBrowser.
            tileText.Text = strTag = wintitle;

            strLinkUrl = url;
            strTitle = title;
            List<TextRange> linkRange = new List<TextRange>();
            List<TextRange> detailRange = new List<TextRange>();

            // Spans the whole document, so setting its Text replaces any existing content.
            TextRange pathText = new TextRange(detail.Document.ContentStart, detail.Document.ContentEnd);
            Brush brush = (Brush)this.FindResource("KeyWordColor");

            string titleLabel = "标题: ";
            string detailLabel=string.Empty;
            // Only exact title matches count. Any other title falls to mode 0 with the path label.
            if (wintitle == "技术大讲堂")
            {
                webTypeFlag = 2;
                detailLabel = "类型: ";

            }
            else if (wintitle == "知了社区")
            {
                webTypeFlag = 2;
                detailLabel = "简介: ";
            }
            else
            {
                webTypeFlag = 0;
                detailLabel = "路径: ";
            }
            //判断DMP中邮箱系统有跳转到旧网站的情况
            if (strLinkUrl.Contains("www.zalmetix.com.cn"))
            {
                webTypeFlag = 1;
                detailLabel = "简介: ";
            }

                // The two lines are the title label plus title, then the chosen label plus path;
                // for a path of a\b the second line reads the path label followed by a\b.
                pathText.Text = titleLabel + title + Environment.NewLine + detailLabel + path;
                // The two labels concatenate into "标题: 路径: " (for example), which splits on spaces
                // into two terms. The trailing spaces vanish, so each term is a label with its
                // colon, and each found label is made bold at size 18.
                linkRange = FindAllMatchedTextRanges(detail, titleLabel + detailLabel);
                double detailSize = 18;
                foreach (TextRange range in linkRange)
                {
                    range.ApplyPropertyValue(TextBlock.FontWeightProperty, FontWeights.Bold);
                    range.ApplyPropertyValue(TextBlock.FontSizeProperty, detailSize);
                }
                // ChangeTextColor picks the ranges to colour with the keyword brush.
                detailRange = ChangeTextColor.FindAllMatchedTextRangesDetail(detail);
                foreach (TextRange range in detailRange)
                {
                    range.ApplyPropertyValue(TextBlock.ForegroundProperty, brush);
                }
        }



        private void MiniWindow(object sender, RoutedEventArgs e)
        {
            // ReSharper disable PossibleNullReferenceException
                WindowState = WindowState.Minimized;
            // ReSharper restore PossibleNullReferenceException
        }

        private void CloseWindow(object sender, RoutedEventArgs e)
        {
            // ReSharper disable PossibleNullReferenceException
                Close();
            // ReSharper restore PossibleNullReferenceException
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (webTypeFlag == 0)
            {
                //打开DMPexe之前，写入windows凭据
                string target = "dmp.zalmetix.com";
                // Account name from Constants, with the password decrypted by SecretHelper. If
                // either is empty, nothing is written or launched.
                string username = Constants.BiaoGanAccountName;
                Lgr.Debug("dmp用户名：" + username);
                string password = SecretHelper.DecryptPasswordStr(Constants.BiaoGanAccountPwd);
                if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password))
                {
                    return;
                }

                // WriteCred returning 0 is only logged, and the link is still launched below.
                if (NativeCredMan.WriteCred(
                        target,
                        username,
                        password,
                        CRED_TYPE.DOMAIN_PASSWORD,
                        CRED_PERSIST.LOCAL_MACHINE) == 0)
                {
                    Lgr.Error("添加凭据失败！");
                }

                Process.Start(strLinkUrl);
            }
            else if (1 == webTypeFlag)
            {
                // Opens the embedded browser with the window title, link and item title. The popup
                // stays open.
                WebContentBrowser browser = new WebContentBrowser(strTag, strLinkUrl, strTitle);
                browser.Show();
            }
            else if(2 == webTypeFlag)
            {
                Process.Start(strLinkUrl);
            }

        }

        /// <summary>
        /// 组合关键词匹配
        /// </summary>
        private List<TextRange> FindAllMatchedTextRanges(RichTextBox control, string keyWord)
        {
            List<TextRange> matchedRanges = new List<TextRange>();
            List<TextRange> termRanges = new List<TextRange>();

            List<string> matchedTexts = new List<string>();

            // Splits on spaces into terms, and an empty or all-space keyword yields no terms and
            // an empty result. Each term may join parts with &&; for "a&&b c", a and b must both
            // be found for either's ranges to be kept, while c stands alone.
            string[] terms = keyWord.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

            foreach (string term in terms)
            {
                string[] items = term.Split(new string[] { "&&" }, StringSplitOptions.RemoveEmptyEntries);
                matchedTexts.Clear();
                termRanges.Clear();

                foreach (string item in items)
                {
                    List<TextRange> partRanges = FindAllMatchedTextRanges(control.Document.ContentStart, item);
                    if (partRanges.Count > 0)
                    {
                        termRanges.AddRange(partRanges);
                        matchedTexts.Add(item);
                    }

                }
                // A term counts only if every one of its parts matched at least once. Otherwise
                // the ranges found for it are discarded when termRanges is cleared for the next
                // term.
                if (matchedTexts.Count == items.Length)
                {
                    matchedRanges.AddRange(termRanges);
                }
            }
            return matchedRanges;
        }



        /// <summary>
        /// 关键词匹配
        /// </summary>
        private List<TextRange> FindAllMatchedTextRanges(TextPointer position, string key)
        {

            List<TextRange> textRanges = new List<TextRange>();

            while (position != null)
            {
                // Only positions at the start of a text run are searched, so a match spanning two
                // runs is not found.
                if (position.GetPointerContext(LogicalDirection.Forward) == TextPointerContext.Text)
                {
                    string text = position.GetTextInRun(LogicalDirection.Forward);
                    // The key is used as a regex pattern, matched case-insensitively.
                    System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(key,
                                                                 System.Text.RegularExpressions.RegexOptions
                                                                     .IgnoreCase);
                    System.Text.RegularExpressions.MatchCollection matches = reg.Matches(text);

                    if (matches.Count >= 1)
                    {
                        // Takes just the first match in the run. Offsets within a single run count
                        // characters, so Index and Length map straight to TextPointers.
                        TextPointer matchStart = position.GetPositionAtOffset(matches[0].Index);
                        TextPointer matchEnd = matchStart.GetPositionAtOffset(matches[0].Value.Length);
                        textRanges.Add(new TextRange(matchStart, matchEnd));
                    }
                }
                // Steps to the next element or run boundary, and becomes null past the document's
                // end, which ends the loop.
                position = position.GetNextContextPosition(LogicalDirection.Forward);
            }

            return textRanges;
        }
    }
}
