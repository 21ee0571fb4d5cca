public partial class contentPages_Member_MemberFAQ
{
    protected global::System.Web.UI.WebControls.Image HeaderImage;

    protected global::System.Web.UI.WebControls.Repeater FAQRepeater;

    protected global::AjaxControlToolkit.Accordion FAQAccordion;
}
