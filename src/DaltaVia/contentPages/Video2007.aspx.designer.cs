namespace DaltaVia.contentPages
{
    public partial class ContentPagesVideo2007
    {
        protected global::System.Web.UI.WebControls.Image imgTab_End;
        protected global::System.Web.UI.WebControls.Image img1x1;
    }
}
