// Stand-in for the MarkupConverter library: reads HTML into a list of paragraphs, each an XElement
// "p" holding text and the inline elements (b, i, u, a, br and others, names in lower case; strong
// and em read as b and i). Block elements (p, h1-h6, li, pre, blockquote) make one paragraph each;
// containers (div, body, lists, tables) end the paragraph before and after them; text outside any
// block gets a paragraph of its own.
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace MarkupConverter
{
    internal static class HtmlParagraphReader
    {
        private static readonly Regex Token = new Regex(
            @"<!--.*?-->|<![^>]*>|<\?[^>]*>|<(/?)([A-Za-z][\w:-]*)((?:[^>""']|""[^""]*""|'[^']*')*)>",
            RegexOptions.Singleline);
        private static readonly Regex Attribute = new Regex(@"([\w:-]+)(?:\s*=\s*(?:""([^""]*)""|'([^']*)'|([^\s>]+)))?");
        private static readonly HashSet<string> Void = new HashSet<string> { "br", "img", "hr", "meta", "link", "input", "col", "area", "base" };
        private static readonly HashSet<string> Blocks = new HashSet<string> { "p", "h1", "h2", "h3", "h4", "h5", "h6", "li", "pre", "blockquote" };
        /// <summary>
        /// Tables, lists and divs keep no structure here: they only end the running paragraph, and
        /// each cell's text or item becomes a separate paragraph. The library's HTML-to-XAML
        /// converter builds Table and List elements from them instead.
        /// </summary>
        private static readonly HashSet<string> Containers = new HashSet<string> { "html", "body", "div", "ul", "ol", "table", "thead", "tbody", "tr", "td", "th", "form", "center" };
        private static readonly HashSet<string> Skipped = new HashSet<string> { "head", "script", "style", "title" };

        public static List<XElement> Read(string html)
        {
            var paragraphs = new List<XElement>();
            XElement current = null;
            Flatten(Parse(html ?? string.Empty), paragraphs, ref current);
            return paragraphs;
        }

        // Builds an element tree from the tags; unclosed elements end with their parent.
        private static XElement Parse(string html)
        {
            var root = new XElement("root");
            var open = root;
            var position = 0;
            foreach (Match m in Token.Matches(html))
            {
                AddText(open, html.Substring(position, m.Index - position));
                position = m.Index + m.Length;
                if (!m.Groups[2].Success) continue;
                var name = m.Groups[2].Value.ToLowerInvariant();
                name = name == "strong" ? "b" : name == "em" ? "i" : name;
                if (m.Groups[1].Value == "/")
                {
                    var closed = open.AncestorsAndSelf().FirstOrDefault(e => e.Name.LocalName == name && e != root);
                    if (closed != null) open = closed.Parent;
                    continue;
                }
                var element = new XElement(name);
                foreach (Match a in Attribute.Matches(m.Groups[3].Value.TrimEnd('/')))
                {
                    var attributeName = a.Groups[1].Value.ToLowerInvariant();
                    if (IsXmlName(attributeName) && element.Attribute(attributeName) == null)
                        element.SetAttributeValue(attributeName, WebUtility.HtmlDecode(a.Groups[2].Value + a.Groups[3].Value + a.Groups[4].Value));
                }
                open.Add(element);
                if (!Void.Contains(name) && !m.Groups[3].Value.EndsWith("/")) open = element;
            }
            AddText(open, html.Substring(position));
            return root;
        }

        private static bool IsXmlName(string name)
        {
            return Regex.IsMatch(name, @"^[a-z_][\w.-]*$");
        }

        private static void AddText(XElement parent, string text)
        {
            if (text.Length > 0) parent.Add(new XText(Regex.Replace(WebUtility.HtmlDecode(text), @"\s+", " ")));
        }

        private static void Flatten(XElement node, List<XElement> paragraphs, ref XElement current)
        {
            foreach (var child in node.Nodes())
            {
                var element = child as XElement;
                var name = element?.Name.LocalName;
                if (element != null && Skipped.Contains(name)) continue;
                if (element != null && (Blocks.Contains(name) || Containers.Contains(name)))
                {
                    current = null;
                    if (Blocks.Contains(name))
                        paragraphs.Add(new XElement("p", element.Nodes()));
                    else
                        Flatten(element, paragraphs, ref current);
                    current = null;
                }
                else if (element != null || ((XText)child).Value.Trim().Length > 0 || current != null)
                {
                    if (current == null) paragraphs.Add(current = new XElement("p"));
                    current.Add(child);
                }
            }
        }
    }
}
