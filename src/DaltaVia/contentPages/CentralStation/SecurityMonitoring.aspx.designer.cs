namespace DaltaVia.contentPages.CentralStation
{
    public partial class SecurityMonitoring
    {
        protected global::System.Web.UI.WebControls.HyperLink Contact;
        protected global::System.Web.UI.WebControls.Image Image1;
        protected global::System.Web.UI.WebControls.Image Image4;
    }
}
