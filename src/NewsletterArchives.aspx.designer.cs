public partial class contentPages_NewsletterArchives
{
    protected global::System.Web.UI.WebControls.Repeater Repeater1;

    protected global::System.Web.UI.WebControls.SqlDataSource NewslettersDataSource;
}
