namespace DaltaVia.contentPages.Member.MedicalSecurity
{
    public partial class ContentPagesMemberMedicalSecurityAdditionalZoneInfoForm
    {
        protected global::System.Web.UI.WebControls.MultiView MultiView;
        protected global::System.Web.UI.WebControls.View ViewFindResults;
        protected global::System.Web.UI.WebControls.View AddNewView;
        protected global::System.Web.UI.WebControls.TextBox txtDealerID;
        protected global::System.Web.UI.WebControls.Label txtCreatedDate;
        protected global::System.Web.UI.WebControls.TextBox txtAccountNo;
        protected global::System.Web.UI.WebControls.TextBox txtAccountName;
        protected global::System.Web.UI.WebControls.Table ZoneTable;
        protected global::System.Web.UI.WebControls.Button DeleteZoneButton;
        protected global::System.Web.UI.WebControls.TextBox txtSubmittedBy;
        protected global::System.Web.UI.WebControls.TextBox txtEmail;
        protected global::System.Web.UI.WebControls.TextBox txtComments;
        protected global::System.Web.UI.WebControls.TextBox txtRequestID;
        protected global::System.Web.UI.WebControls.TextBox txtReadByRep;
        protected global::System.Web.UI.WebControls.SqlDataSource DataSource;
    }
}
