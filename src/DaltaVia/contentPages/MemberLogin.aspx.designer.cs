namespace DaltaVia.contentPages
{
    public partial class ContentPagesMemberLogin
    {
        protected global::System.Web.UI.WebControls.ValidationSummary Validationsummary1;
        protected global::System.Web.UI.WebControls.Label lblMessage;
        protected global::System.Web.UI.WebControls.TextBox txtEmailAddress;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RequiredFieldValidator3;
        protected global::System.Web.UI.WebControls.TextBox txtPassword;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rvPasswordValidator;
        protected global::System.Web.UI.WebControls.LinkButton btnLogin;
    }
}
