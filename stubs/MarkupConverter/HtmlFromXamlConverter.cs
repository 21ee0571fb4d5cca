// Stand-in for the MarkupConverter library: XAML flow content (Paragraph, Run, Bold, Italic,
// Underline, LineBreak, Hyperlink, Span and their containers) to HTML p, b, i, u, br and a.
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace MarkupConverter
{
    public static class HtmlFromXamlConverter
    {
        public static string ConvertXamlToHtml(string xamlString, bool asFullDocument)
        {
            var html = new StringBuilder();
            if (!string.IsNullOrWhiteSpace(xamlString))
                Write(XElement.Parse(xamlString, LoadOptions.PreserveWhitespace), html, false);
            return asFullDocument ? "<html><body>" + html + "</body></html>" : html.ToString();
        }

        private static void Write(XElement element, StringBuilder html, bool inParagraph)
        {
            string tag = null, attributes = string.Empty;
            // Elements not listed here, such as Section, List and Table, get no tag of their own
            // and pass on only their content, while the library writes HTML elements for them.
            switch (element.Name.LocalName)
            {
                case "Paragraph": tag = "p"; inParagraph = true; break;
                case "Bold": tag = "b"; break;
                case "Italic": tag = "i"; break;
                case "Underline": tag = "u"; break;
                case "LineBreak": html.Append("<br />"); return;
                case "Hyperlink":
                    tag = "a";
                    var uri = (string)element.Attribute("NavigateUri");
                    if (uri != null) attributes = " href=\"" + WebUtility.HtmlEncode(uri) + "\"";
                    break;
                case "Run":
                    if (element.Attribute("Text") != null) html.Append(WebUtility.HtmlEncode((string)element.Attribute("Text")));
                    break;
            }
            if (tag != null) html.Append("<" + tag + attributes + ">");
            foreach (var node in element.Nodes())
            {
                if (node is XElement child)
                    Write(child, html, inParagraph);
                else if (node is XText text && (inParagraph || text.Value.Trim().Length > 0))
                    html.Append(WebUtility.HtmlEncode(text.Value));
            }
            if (tag != null) html.Append("</" + tag + ">");
        }
    }
}
