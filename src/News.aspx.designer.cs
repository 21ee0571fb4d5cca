public partial class contentPages_News
{
    protected global::System.Web.UI.WebControls.Repeater Repeater1;

    protected global::System.Web.UI.WebControls.SqlDataSource NewsDataSource;
}
