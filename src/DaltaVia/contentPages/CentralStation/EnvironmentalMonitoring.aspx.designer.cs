namespace DaltaVia.contentPages.CentralStation
{
    public partial class EnvironmentalMonitoring
    {
        protected global::System.Web.UI.WebControls.HyperLink Contact;
        protected global::System.Web.UI.WebControls.Image Image1;
    }
}
