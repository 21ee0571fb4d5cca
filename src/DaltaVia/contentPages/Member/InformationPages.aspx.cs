/*
 * Shows the information pages stored for one node of the current utility. Page_Load passes the
 * NodeKey query value to SetPageSource, which points the page's data source at the matching
 * RtfInfo rows ordered by page and sub-page. SetHeeder and GetConvertRtfToHtml are helpers that
 * build a heading or turn stored RTF into HTML. The conversion runs on a separate
 * single-threaded-apartment thread, and the request waits for it to finish.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using MarkupConverter;
using System.Threading;



namespace DaltaVia.contentPages.Member
{
    public partial class InformationPages : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            SetPageSource(Request.QueryString["NodeKey"]);

        }
        /// <summary>
        /// A level of exactly "0" gives a bold, underlined top heading. Any other value, including
        /// null, gives an indented, underlined one. The text is concatenated into the markup
        /// unchanged.
        /// </summary>
        protected string SetHeeder(string text, string intleval)
        {
            string htmlText = string.Empty;

            if (intleval != "0")
            {
                htmlText = "<div style='margin-left: 40px;'><u>" + text + "</u></div>";
            }
            else
            {
                htmlText = "<div><b><u>" + text + "</u></b></div>";
            }
            return htmlText;
        }

        public string GetConvertRtfToHtml(string rtfText)
        {
            // The thread must be set to STA before Start is called. Join blocks until the worker
            // ends, so HtmlText and Error are read only after the worker has written them.
            var rtfThread = new Thread(ConvertRtfInSTAThread);
            var threadData = new ConvertRtfThreadData { RtfText = rtfText };
            rtfThread.SetApartmentState(ApartmentState.STA);
            rtfThread.Start(threadData);
            rtfThread.Join();
            // A conversion that failed fails this request, not the worker process.
            if (threadData.Error != null)
                throw new InvalidOperationException("The RTF text could not be converted.", threadData.Error);
            return threadData.HtmlText;

        }

        /// <summary>
        /// The data object is shared with the calling thread. Catching here stores the exception on
        /// that object instead of letting it escape this thread unhandled.
        /// </summary>
        private void ConvertRtfInSTAThread(Object rtf)
        {
            try
            {
                (rtf as ConvertRtfThreadData).HtmlText = RtfToHtmlConverter.ConvertRtfToHtml(
                    (rtf as ConvertRtfThreadData).RtfText);
            }
            catch (Exception ex)
            {
                (rtf as ConvertRtfThreadData).Error = ex;
            }
        }

        private class ConvertRtfThreadData
        {
            public string RtfText { get; set; }
            public string HtmlText { get; set; }
            public Exception Error { get; set; }
        }
        protected void SetPageSource(string nodeKey)
        {
            // In SQL, PlainText has its line feeds replaced with <br> and its spaces with &nbsp;,
            // so it can be rendered straight into the page as HTML.
            InformationTopPagesListSource.SelectCommand = " SELECT [RtfInfoId]  ,[UtilityId]  ,[NodeKey]  ,[TabText]"
                                                          + "  ,[RtfText]  ,[RtfPage]  ,[SubPage]"
                                                          + "  ,Replace(Replace(PlainText,Char(10),'<br>'), char(32),'&nbsp;') as PlainText"
                                                          + "  ,[LastChangeDate]  ,[LastChangeUserName]  ,[UpdateId]  ,[DataSyncSourceSiteId] "
                                                          + "  ,[msrepl_tran_version]   "
                                                          + "   FROM [RtfInfo] "
                                                          + "  where UtilityId = @UtilityId "
                                                          + "  and NodeKey = @NodeKey "
                                                          + "  order by RtfPage,SubPage ";
            // Clearing first keeps repeated calls from adding duplicate parameters. If the session
            // has no UtilityId, Convert.ToString turns the missing value into an empty string.
            InformationTopPagesListSource.SelectParameters.Clear();
            InformationTopPagesListSource.SelectParameters.Add("UtilityId", Convert.ToString(Session["UtilityId"]));
            InformationTopPagesListSource.SelectParameters.Add("NodeKey", nodeKey);
        }


    }
}
