namespace DaltaVia.contentPages.Member
{
    public partial class ContentPagesResetMemberPassword
    {
        protected global::System.Web.UI.WebControls.TextBox EmailAddressTextBox;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RequiredFieldValidator3;
        protected global::System.Web.UI.WebControls.TextBox PasswordTextBox;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator4;
        protected global::System.Web.UI.WebControls.TextBox PasswordNew1TextBox;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rvPasswordValidator;
        protected global::System.Web.UI.WebControls.TextBox PasswordNew2TextBox;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator1;
        protected global::System.Web.UI.WebControls.Button ResetButton;
        protected global::System.Web.UI.WebControls.Label MessageLabel;
        protected global::System.Web.UI.WebControls.ValidationSummary Validationsummary1;
    }
}
