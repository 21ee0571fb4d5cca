namespace DaltaVia.contentPages.Member
{
    public partial class Newsletters
    {
        protected global::System.Web.UI.WebControls.Repeater Repeater1;
        protected global::System.Web.UI.WebControls.SqlDataSource MemberNewsletterSearchDataSource;
    }
}
