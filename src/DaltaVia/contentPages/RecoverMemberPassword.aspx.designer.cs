namespace DaltaVia.contentPages
{
    public partial class ContentPagesRecoverMemberPassword
    {
        protected global::System.Web.UI.WebControls.Label UserNameLabel;
        protected global::System.Web.UI.WebControls.TextBox UserNameTextBox;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator EmailRequired;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator EmailFormatRequired;
        protected global::System.Web.UI.WebControls.Label ResultsLabel;
        protected global::System.Web.UI.WebControls.Button SubmitButton;
        protected global::System.Web.UI.WebControls.ValidationSummary Validationsummary1;
        protected global::System.Web.UI.WebControls.Label lblMessage;
    }
}
