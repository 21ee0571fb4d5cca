// Stand-in for the MarkupConverter library: HTML to a XAML FlowDocument (or Section) of
// Paragraphs holding Run, Bold, Italic, Underline, LineBreak and Hyperlink.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace MarkupConverter
{
    public static class HtmlToXamlConverter
    {
        private static readonly XNamespace Xaml = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";

        public static string ConvertHtmlToXaml(string htmlString, bool asFlowDocument)
        {
            // Only b, i, u, br and links become formatting here, and style, font and color
            // attributes are dropped. The library's converter maps such CSS and font attributes to
            // XAML properties, and it turns lists and tables into List and Table elements rather
            // than plain Paragraphs.
            var root = new XElement(Xaml + (asFlowDocument ? "FlowDocument" : "Section"),
                HtmlParagraphReader.Read(htmlString).Select(p => new XElement(Xaml + "Paragraph", Inlines(p))));
            return root.ToString(SaveOptions.DisableFormatting);
        }

        private static IEnumerable<object> Inlines(XElement html)
        {
            foreach (var node in html.Nodes())
            {
                if (node is XText text)
                {
                    yield return new XElement(Xaml + "Run", text.Value);
                    continue;
                }
                var element = (XElement)node;
                switch (element.Name.LocalName)
                {
                    case "b": yield return new XElement(Xaml + "Bold", Inlines(element)); break;
                    case "i": yield return new XElement(Xaml + "Italic", Inlines(element)); break;
                    case "u": yield return new XElement(Xaml + "Underline", Inlines(element)); break;
                    case "br": yield return new XElement(Xaml + "LineBreak"); break;
                    case "a":
                        yield return new XElement(Xaml + "Hyperlink",
                            element.Attribute("href") == null ? null : new XAttribute("NavigateUri", element.Attribute("href").Value), Inlines(element));
                        break;
                    default:
                        foreach (var inline in Inlines(element)) yield return inline;
                        break;
                }
            }
        }
    }
}
