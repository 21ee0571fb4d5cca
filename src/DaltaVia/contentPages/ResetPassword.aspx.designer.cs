namespace DaltaVia.contentPages
{
    public partial class ResetPassword
    {
        protected global::System.Web.UI.WebControls.Label lblEmailAddress;
        protected global::System.Web.UI.WebControls.Label lblEmail;
        protected global::System.Web.UI.WebControls.TextBox txtPasswordOne;
        protected global::System.Web.UI.WebControls.Label lblPasswordOne;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator NewPasswordValidator;
        protected global::System.Web.UI.WebControls.TextBox txtPasswordTwo;
        protected global::System.Web.UI.WebControls.Label lblPasswordTwo;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator verifyPasswordFieldValidator;
        protected global::System.Web.UI.WebControls.Label WarningLabel;
        protected global::System.Web.UI.WebControls.CompareValidator comparePasswords;
        protected global::System.Web.UI.WebControls.Button btnSubmit;
    }
}
