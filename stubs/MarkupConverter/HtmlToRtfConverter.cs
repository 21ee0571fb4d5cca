// Stand-in for the MarkupConverter library: HTML to RTF. Each paragraph ends with \par; b, i and u
// become \b, \i and \ul groups, br becomes \line and a link becomes a HYPERLINK field.
using System.Text;
using System.Xml.Linq;

namespace MarkupConverter
{
    public static class HtmlToRtfConverter
    {
        /// <summary>
        /// The library converts the HTML to XAML and then uses WPF's RTF output. This stub instead
        /// writes RTF by hand, with one font, no color table and only bold, italic, underline, line
        /// breaks and hyperlinks.
        /// </summary>
        public static string ConvertHtmlToRtf(string htmlText)
        {
            var rtf = new StringBuilder(@"{\rtf1\ansi\deff0{\fonttbl{\f0 Times New Roman;}}");
            foreach (var paragraph in HtmlParagraphReader.Read(htmlText))
            {
                rtf.Append(@"{\pard ");
                WriteInlines(paragraph, rtf);
                rtf.Append(@"\par}");
            }
            return rtf.Append("}").ToString();
        }

        private static void WriteInlines(XElement html, StringBuilder rtf)
        {
            foreach (var node in html.Nodes())
            {
                if (node is XText text)
                {
                    WriteText(text.Value, rtf);
                    continue;
                }
                var element = (XElement)node;
                switch (element.Name.LocalName)
                {
                    case "b": Group(@"\b ", element, rtf); break;
                    case "i": Group(@"\i ", element, rtf); break;
                    case "u": Group(@"\ul ", element, rtf); break;
                    case "br": rtf.Append(@"\line "); break;
                    case "a" when element.Attribute("href") != null:
                        rtf.Append(@"{\field{\*\fldinst{HYPERLINK """);
                        WriteText(element.Attribute("href").Value, rtf);
                        rtf.Append(@"""}}{\fldrslt");
                        Group(@"\ul ", element, rtf);
                        rtf.Append("}}");
                        break;
                    default: WriteInlines(element, rtf); break;
                }
            }
        }

        private static void Group(string control, XElement element, StringBuilder rtf)
        {
            rtf.Append("{" + control);
            WriteInlines(element, rtf);
            rtf.Append("}");
        }

        private static void WriteText(string text, StringBuilder rtf)
        {
            foreach (var c in text)
            {
                if (c == '\\' || c == '{' || c == '}') rtf.Append('\\').Append(c);
                else if (c > 127) rtf.Append(@"\u" + (short)c + "?");
                else rtf.Append(c);
            }
        }
    }
}
