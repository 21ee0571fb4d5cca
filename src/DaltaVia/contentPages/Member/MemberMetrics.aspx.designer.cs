namespace DaltaVia.contentPages.Member
{
    public partial class ContentPagesMemberMetrics
    {
        protected global::System.Web.UI.WebControls.Image imgMetrics;
        protected global::System.Web.UI.WebControls.Repeater MetricsRepeater;
        protected global::System.Web.UI.WebControls.SqlDataSource MetricsReportDataSource;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink2;
        protected global::System.Web.UI.WebControls.Image Image4;
    }
}
