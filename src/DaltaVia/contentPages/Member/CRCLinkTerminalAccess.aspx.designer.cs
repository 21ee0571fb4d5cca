namespace DaltaVia.contentPages.Member
{
    public partial class CRCLinkTerminalAccess
    {
        protected global::System.Web.UI.WebControls.Image imgmCRCLink;
        protected global::System.Web.UI.WebControls.Image imgCRCLinkLogo2;
        protected global::System.Web.UI.WebControls.Repeater FAQRepeater;
        protected global::AjaxControlToolkit.Accordion FAQAccordion;
    }
}
