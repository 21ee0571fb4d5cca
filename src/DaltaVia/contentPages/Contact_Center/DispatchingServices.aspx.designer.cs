namespace DaltaVia.contentPages.Contact_Center
{
    public partial class DispatchingServices
    {
        protected global::System.Web.UI.WebControls.HyperLink HyperLink1;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink2;
        protected global::System.Web.UI.WebControls.Image Image2;
    }
}
