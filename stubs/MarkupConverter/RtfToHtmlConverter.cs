// Stand-in for the MarkupConverter library: RTF to HTML, handed on to the RtfPipe package.
namespace MarkupConverter
{
    public static class RtfToHtmlConverter
    {
        public static string ConvertRtfToHtml(string rtfText)
        {
            return string.IsNullOrEmpty(rtfText) ? string.Empty : RtfPipe.Rtf.ToHtml(rtfText);
        }
    }
}
