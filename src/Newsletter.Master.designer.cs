public partial class contentPages_Newsletters_Newsletter
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;

    protected global::System.Web.UI.WebControls.SiteMapDataSource SiteMapDataSource1;

    protected global::System.Web.UI.WebControls.Image imgHeader1;

    protected global::System.Web.UI.WebControls.Image newsletterHeader;

    protected global::System.Web.UI.WebControls.Menu Menu1;

    protected global::System.Web.UI.WebControls.Image imgcrcTagLineYellow;

    protected global::System.Web.UI.WebControls.SiteMapPath Breadcrumb;

    protected global::System.Web.UI.WebControls.ContentPlaceHolder contBody;

    protected global::System.Web.UI.WebControls.Image newsletterFoote;

    protected global::System.Web.UI.WebControls.Image imgfooterbar;

    protected global::System.Web.UI.WebControls.Repeater foo;
}
