/*
 * Implements IMarkupConverter as a thin, stateless facade: each of the four methods hands its text
 * straight to the static converter for that direction and returns the result unchanged, so one
 * instance can serve any number of callers.
 */
namespace MarkupConverter
{
    public class MarkupConverter : IMarkupConverter
    {
        /// <summary>
        /// The two XAML directions pass opposite boolean flags to their static converters.
        /// </summary>
        public string ConvertXamlToHtml(string xamlText)
        {
            return HtmlFromXamlConverter.ConvertXamlToHtml(xamlText, false);
        }

        public string ConvertHtmlToXaml(string htmlText)
        {
            return HtmlToXamlConverter.ConvertHtmlToXaml(htmlText, true);
        }

        public string ConvertRtfToHtml(string rtfText)
        {
            return RtfToHtmlConverter.ConvertRtfToHtml(rtfText);
        }

        public string ConvertHtmlToRtf(string htmlText)
        {
            return HtmlToRtfConverter.ConvertHtmlToRtf(htmlText);
        }
    }
}
