namespace DaltaVia.contentPages.Contact_Center
{
    public partial class ServiceExcellence
    {
        protected global::System.Web.UI.WebControls.HyperLink HyperLink2;
        protected global::System.Web.UI.WebControls.Image Image2;
    }
}
