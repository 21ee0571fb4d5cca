namespace DaltaVia.contentPages.Contact_Center
{
    public partial class CCHolidayForm
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.WebControls.Image HeaderImage;
        protected global::System.Web.UI.HtmlControls.HtmlForm cForm;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl Year;
        protected global::System.Web.UI.WebControls.TextBox MemberName;
        protected global::System.Web.UI.WebControls.TextBox MemberState;
        protected global::System.Web.UI.WebControls.TextBox AuthorizedBy;
        protected global::System.Web.UI.WebControls.TextBox AuthEmail;
        protected global::System.Web.UI.WebControls.TextBox AuthDate;
        protected global::System.Web.UI.WebControls.ListView ListView;
        protected global::System.Web.UI.WebControls.Button Submit;
        protected global::System.Web.UI.WebControls.TextBox ScheduleType;
    }
}
