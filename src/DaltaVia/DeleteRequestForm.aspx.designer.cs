namespace DaltaVia
{
    namespace contentPages.Member.MedicalSecurity
    {
        public partial class ContentPagesMemberMedicalSecurityDeleteRequestForm
        {
            protected global::System.Web.UI.WebControls.LinkButton buttonExit;
            protected global::System.Web.UI.WebControls.MultiView MultiView;
            protected global::System.Web.UI.WebControls.View ViewFindResults;
            protected global::System.Web.UI.WebControls.Button buttonAddNew;
            protected global::System.Web.UI.WebControls.Repeater Repeater2;
            protected global::System.Web.UI.WebControls.View AddNewView;
            protected global::System.Web.UI.WebControls.TextBox txtDealerID;
            protected global::System.Web.UI.WebControls.HyperLink HyperLink1;
            protected global::System.Web.UI.WebControls.Label txtCreatedDate;
            protected global::System.Web.UI.WebControls.TextBox txtEffectiveDate;
            protected global::System.Web.UI.WebControls.ImageButton Image1;
            protected global::AjaxControlToolkit.CalendarExtender calendarButtonExtender;
            protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator5;
            protected global::System.Web.UI.WebControls.RangeValidator RangeValidator1;
            protected global::System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator1;
            protected global::System.Web.UI.WebControls.CompareValidator CompareValidator1;
            protected global::System.Web.UI.WebControls.TextBox txtAccountNo;
            protected global::System.Web.UI.WebControls.RequiredFieldValidator txtAccountNoRequiredfieldvalidator;
            protected global::System.Web.UI.WebControls.RegularExpressionValidator valAccountNo;
            protected global::System.Web.UI.WebControls.TextBox txtAccountName;
            protected global::System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator2;
            protected global::System.Web.UI.WebControls.TextBox txtContact;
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
        }
    }
}
