namespace DaltaVia.contentPages.Contact_Center
{
    public partial class InboundCallServices
    {
        protected global::System.Web.UI.WebControls.HyperLink HyperLink1;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink3;
        protected global::System.Web.UI.WebControls.Image Image2;
    }
}
