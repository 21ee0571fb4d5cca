namespace DaltaVia.contentPages.Contact_Center
{
    public partial class AdditionalServices
    {
        protected global::System.Web.UI.WebControls.HyperLink HyperLink2;
        protected global::System.Web.UI.WebControls.Image Image1;
    }
}
