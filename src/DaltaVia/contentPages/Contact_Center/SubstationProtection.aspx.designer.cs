namespace DaltaVia.contentPages.Contact_Center
{
    public partial class SubstationProtection
    {
        protected global::System.Web.UI.WebControls.Image Image2;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink1;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink3;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink2;
    }
}
