namespace DaltaVia.contentPages
{
    public partial class ContentPagesImpersonate
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label past;
    }
}
