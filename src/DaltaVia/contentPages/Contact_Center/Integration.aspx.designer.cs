namespace DaltaVia.contentPages.Contact_Center
{
    public partial class Integration
    {
        protected global::System.Web.UI.WebControls.HyperLink HyperLink4;
        protected global::System.Web.UI.WebControls.Image Image4;
    }
}
