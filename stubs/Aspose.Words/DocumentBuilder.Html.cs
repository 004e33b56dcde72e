// Stand-in for Aspose.Words.DocumentBuilder.InsertHtml: reads the simple HTML the project inserts
// (<p align>, <span style="font-size;font-weight">, <b>/<strong>, <br>, <img src width height>,
// entities) into paragraphs, runs and images. Other tags are skipped; their text is kept.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

namespace Aspose.Words
{
    public partial class DocumentBuilder
    {
        private static readonly Regex Token = new Regex(@"<!--.*?-->|<(/?)([a-zA-Z0-9]+)([^>]*)>|[^<]+", RegexOptions.Singleline);
        private static readonly Regex Attribute = new Regex(@"([a-zA-Z-]+)\s*=\s*(?:""([^""]*)""|'([^']*)'|([^\s>]+))");

        public void InsertHtml(string html)
        {
            var fonts = new Stack<KeyValuePair<string, Font>>();
            Font font = new Font();
            foreach (Match m in Token.Matches(html ?? string.Empty))
            {
                if (m.Value.StartsWith("<!--"))
                    continue;
                if (!m.Groups[2].Success)
                {
                    string text = WebUtility.HtmlDecode(Regex.Replace(m.Value, @"\s+", " "));
                    if (text.Trim().Length > 0 || paragraph.Runs.Count > 0)
                        paragraph.Runs.Add(new Run { Kind = RunKind.Text, Text = text, Font = font.Clone() });
                    continue;
                }
                string tag = m.Groups[2].Value.ToLowerInvariant();
                bool closing = m.Groups[1].Value == "/";
                var attributes = Attributes(m.Groups[3].Value);
                if (closing)
                {
                    while (fonts.Any(f => f.Key == tag))
                    {
                        var top = fonts.Pop();
                        font = top.Value;
                        if (top.Key == tag) break;
                    }
                    if (tag == "p" || tag == "div" || Regex.IsMatch(tag, "^h[1-6]$"))
                        NewParagraph();
                    continue;
                }
                // Tags with no case here, such as table, ul, i or u, add no structure or
                // formatting in this stub, whereas Aspose builds tables and lists and applies
                // italic and underline from them.
                switch (tag)
                {
                    // A <br> ends the paragraph in this stub, unlike Aspose, which puts a line
                    // break inside the same paragraph.
                    case "br":
                        NewParagraph();
                        continue;
                    case "img":
                        InsertHtmlImage(attributes);
                        continue;
                    case "p":
                    case "div":
                        if (paragraph.Runs.Count > 0)
                            NewParagraph();
                        string align;
                        if (attributes.TryGetValue("align", out align) || Style(attributes).TryGetValue("text-align", out align))
                            paragraph.Format.Alignment = align == "center" ? ParagraphAlignment.Center : align == "right" ? ParagraphAlignment.Right : ParagraphAlignment.Left;
                        break;
                }
                if (m.Value.EndsWith("/>"))
                    continue;
                fonts.Push(new KeyValuePair<string, Font>(tag, font));
                font = font.Clone();
                if (tag == "b" || tag == "strong" || Regex.IsMatch(tag, "^h[1-6]$"))
                    font.Bold = true;
                var style = Style(attributes);
                string value;
                if (style.TryGetValue("font-weight", out value))
                    font.Bold = value == "bold" || value == "bolder" || (int.TryParse(value, out int weight) && weight >= 600);
                if (style.TryGetValue("font-size", out value))
                {
                    double size;
                    string number = Regex.Match(value, @"[0-9.]+").Value;
                    // A unit other than px is dropped and the number is taken as points, so 1.5em
                    // gives a 1.5 pt font here, whereas Aspose scales em and % sizes by the parent
                    // font.
                    if (double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out size))
                        font.Size = value.EndsWith("px") ? size * 0.75 : size;
                }
            }
        }

        private void InsertHtmlImage(Dictionary<string, string> attributes)
        {
            string src;
            if (!attributes.TryGetValue("src", out src))
                return;
            src = WebUtility.HtmlDecode(src);
            if (src.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
                src = new Uri(src).LocalPath;
            if (!File.Exists(src))
                return;   // like a browser, a missing picture leaves no image
            byte[] data = File.ReadAllBytes(src);
            double width, height;
            using (var image = System.Drawing.Image.FromStream(new MemoryStream(data), false, false))
            {
                width = image.Width * 0.75;
                height = image.Height * 0.75;
            }
            double w = Pixels(attributes, "width"), h = Pixels(attributes, "height");
            if (w > 0 && h <= 0) h = height * w / width;
            else if (h > 0 && w <= 0) w = width * h / height;
            else if (w <= 0) { w = width; h = height; }
            paragraph.Runs.Add(new Run { Kind = RunKind.Image, Image = data, Width = w, Height = h });
        }

        /// <summary>An HTML size attribute (pixels) in points, or 0.</summary>
        private static double Pixels(Dictionary<string, string> attributes, string name)
        {
            string text;
            double value;
            return attributes.TryGetValue(name, out text) && double.TryParse(Regex.Match(text, @"[0-9.]+").Value, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value * 0.75 : 0;
        }

        private static Dictionary<string, string> Attributes(string text)
        {
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (Match a in Attribute.Matches(text))
                result[a.Groups[1].Value] = a.Groups[2].Success ? a.Groups[2].Value : a.Groups[3].Success ? a.Groups[3].Value : a.Groups[4].Value;
            return result;
        }

        private static Dictionary<string, string> Style(Dictionary<string, string> attributes)
        {
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            string style;
            if (attributes.TryGetValue("style", out style))
                foreach (string part in style.Split(';'))
                {
                    int colon = part.IndexOf(':');
                    if (colon > 0)
                        result[part.Substring(0, colon).Trim()] = part.Substring(colon + 1).Trim().ToLowerInvariant();
                }
            return result;
        }
    }
}
