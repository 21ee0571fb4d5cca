namespace DaltaVia.contentPages.CentralStation
{
    public partial class MedicalMonitoring
    {
        protected global::System.Web.UI.WebControls.Image Image1;
        protected global::System.Web.UI.WebControls.Image Image3;
        protected global::System.Web.UI.WebControls.Image Image2;
        protected global::System.Web.UI.WebControls.HyperLink Contact;
        protected global::System.Web.UI.WebControls.Image Image4;
    }
}
