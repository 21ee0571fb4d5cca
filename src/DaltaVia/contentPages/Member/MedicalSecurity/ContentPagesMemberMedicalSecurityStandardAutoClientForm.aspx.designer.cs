namespace DaltaVia.contentPages.Member.MedicalSecurity
{
    public partial class ContentPagesMemberMedicalSecurityStandardAutoClientForm
    {
        protected global::System.Web.UI.WebControls.LinkButton buttonExit;
        protected global::System.Web.UI.WebControls.MultiView MultiView;
        protected global::System.Web.UI.WebControls.View ViewFindResults;
        protected global::System.Web.UI.WebControls.Button buttonAddNew;
        protected global::System.Web.UI.WebControls.Repeater Repeater2;
        protected global::System.Web.UI.WebControls.View AddNewView;
        protected global::System.Web.UI.WebControls.TextBox txtDealerID;
        protected global::System.Web.UI.WebControls.Label txtCreatedDate;
        protected global::System.Web.UI.WebControls.TextBox txtAccountNo;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator txtAccountNoRequiredfieldvalidator;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator valAccountNo;
        protected global::System.Web.UI.WebControls.TextBox txtAccountName;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator2;
        protected global::System.Web.UI.WebControls.Table ClientTable;
        protected global::System.Web.UI.WebControls.Button AddClientButton;
        protected global::System.Web.UI.WebControls.Button DeleteClientButton;
        protected global::System.Web.UI.WebControls.CheckBox chkSendText;
        protected global::System.Web.UI.WebControls.CheckBox chkCallResponder;
        protected global::System.Web.UI.WebControls.RadioButtonList optCheckinTime;
        protected global::System.Web.UI.WebControls.RadioButtonList optNextResponder;
        protected global::System.Web.UI.WebControls.RadioButtonList optCallTimes;
        protected global::System.Web.UI.WebControls.CheckBox chkPower;
        protected global::System.Web.UI.WebControls.CheckBox chkGeneral;
        protected global::System.Web.UI.WebControls.CheckBox chkTemp;
        protected global::System.Web.UI.WebControls.CheckBox chkPressure;
        protected global::System.Web.UI.WebControls.CheckBox chkCustOther;
        protected global::System.Web.UI.WebControls.CheckBox chkBattery;
        protected global::System.Web.UI.WebControls.CheckBox chkTrouble;
        protected global::System.Web.UI.WebControls.CheckBox chkSupervisory;
        protected global::System.Web.UI.WebControls.CheckBox chkDealerOther;
        protected global::System.Web.UI.WebControls.TextBox txtSubmittedBy;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator3;
        protected global::System.Web.UI.WebControls.TextBox txtEmail;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator4;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
        protected global::System.Web.UI.WebControls.TextBox txtComments;
        protected global::System.Web.UI.WebControls.TextBox txtRequestID;
        protected global::System.Web.UI.WebControls.TextBox txtReadByRep;
        protected global::System.Web.UI.WebControls.Button btnCancel;
        protected global::System.Web.UI.WebControls.Button btnSubmit;
        protected global::System.Web.UI.WebControls.ValidationSummary Validationsummary1;
        protected global::System.Web.UI.WebControls.SqlDataSource DataSource;
        protected global::System.Web.UI.WebControls.SqlDataSource ClientDataSource;
    }
}
