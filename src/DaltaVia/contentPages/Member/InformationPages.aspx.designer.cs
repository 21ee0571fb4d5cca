namespace DaltaVia.contentPages.Member
{
    public partial class InformationPages
    {
        protected global::System.Web.UI.WebControls.SqlDataSource InformationTopPagesListSource;
    }
}
