public partial class contentPages_newsDetails
{
    protected global::System.Web.UI.WebControls.Repeater Repeater1;

    protected global::System.Web.UI.WebControls.SqlDataSource NewsDataSource;
}
