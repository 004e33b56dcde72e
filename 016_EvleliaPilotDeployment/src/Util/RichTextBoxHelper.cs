/*
 * Attached property that binds a RichTextBox to a XAML string in both directions. Setting
 * DocumentXaml parses the string into a fresh FlowDocument, and edits in that document are saved
 * back as XAML into the same property.
 */
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.IO;
using System.Text;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Evlelia.PilotDeployment.Util
{
    class RichTextBoxHelper : DependencyObject
    {    
        /// <summary>
        /// Two-way by default, so a binding writes edits back to its source without needing
        /// Mode=TwoWay.
        /// </summary>
        public static readonly DependencyProperty DocumentXamlProperty =
            DependencyProperty.RegisterAttached(
                "DocumentXaml",
                typeof(string),
                typeof(RichTextBoxHelper),
                new FrameworkPropertyMetadata
                {
                    BindsTwoWayByDefault = true,
                    PropertyChangedCallback = (obj, e) =>
                    {
                        // The cast limits the property to RichTextBox owners; any other owner
                        // throws InvalidCastException.
                        var richTextBox = (RichTextBox)obj;

                        // Parse the XAML to a document
                        var xaml = GetDocumentXaml(richTextBox);
                        var doc = new FlowDocument();
                        var range = new TextRange(doc.ContentStart, doc.ContentEnd);
                        // The value must be non-null XAML that TextRange.Load accepts as
                        // DataFormats.Xaml; a null string throws in GetBytes.
                        range.Load(new MemoryStream(Encoding.UTF8.GetBytes(xaml)), 
                            DataFormats.Xaml);

                        // Set the document
                        richTextBox.Document = doc;

                        // When the document changes update the source
                        range.Changed += (sender, args) =>
                        {
                            // A handler stays attached to the range of every earlier document, so
                            // this check lets only the document currently shown write back.
                            if (richTextBox.Document == doc)
                            {
                                MemoryStream buffer = new MemoryStream();
                                range.Save(buffer, DataFormats.Xaml);
                                // When the saved text differs from the current value, this write
                                // re-enters the callback above, which builds a new document from
                                // it.
                                SetDocumentXaml(richTextBox, 
                                    Encoding.UTF8.GetString(buffer.ToArray()));
                            }
                        };
                    }
                });

        public static string GetDocumentXaml(DependencyObject obj)
        {
            return (string)obj.GetValue(DocumentXamlProperty);
        }

        public static void SetDocumentXaml(DependencyObject obj, string value)
        {
            obj.SetValue(DocumentXamlProperty, value);
        }
    }
}
