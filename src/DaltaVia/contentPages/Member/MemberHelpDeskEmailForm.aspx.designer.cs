namespace DaltaVia.contentPages.Member
{
    public partial class MemberHelpDeskEmailForm
    {
        protected global::System.Web.UI.WebControls.Label emaildate;
        protected global::System.Web.UI.WebControls.Label utility;
        protected global::System.Web.UI.WebControls.TextBox AltContactName;
        protected global::System.Web.UI.WebControls.Label profileName;
        protected global::System.Web.UI.WebControls.TextBox AltContactPhone;
        protected global::System.Web.UI.WebControls.Label profilePhone;
        protected global::System.Web.UI.WebControls.TextBox AltContactEmail;
        protected global::System.Web.UI.WebControls.Label profileEmail;
        protected global::System.Web.UI.WebControls.TextBox ProblemDescription;
        protected global::System.Web.UI.WebControls.Button submit;
    }
}
