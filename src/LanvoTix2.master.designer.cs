// ReSharper disable InconsistentNaming

public partial class LanvoTix2
{
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;

    protected global::AjaxControlToolkit.ToolkitScriptManager ScriptManager1;

    protected global::System.Web.UI.WebControls.SiteMapDataSource SiteMap2DataSource;

    protected global::System.Web.UI.WebControls.TextBox SearchTextBox;

    protected global::System.Web.UI.WebControls.LinkButton SearchButton;

    protected global::System.Web.UI.WebControls.ListView MenuListView;

    protected global::System.Web.UI.WebControls.ContentPlaceHolder NavBarRight;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl Banner;

    protected global::System.Web.UI.WebControls.Image Image2;

    protected global::System.Web.UI.WebControls.HyperLink CallHandling;

    protected global::System.Web.UI.WebControls.HyperLink LineCrewDispatch;

    protected global::System.Web.UI.WebControls.HyperLink AlarmMonitoring;

    protected global::System.Web.UI.WebControls.HyperLink LANSARALink;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl PageTabs;

    protected global::DaltaVia.Controls.Level2Tabs Level2Menu;

    protected global::System.Web.UI.WebControls.ContentPlaceHolder contBody;

    protected global::System.Web.UI.WebControls.SqlDataSource LandingPageDataSource;

    protected global::System.Web.UI.WebControls.Repeater LandingPageRepeater;

    protected global::System.Web.UI.WebControls.ListView EventListView;

    protected global::System.Web.UI.WebControls.SqlDataSource EventDataSource;

    protected global::System.Web.UI.WebControls.ListView NewsListView;

    protected global::System.Web.UI.WebControls.SqlDataSource NewsDataSource;

    protected global::System.Web.UI.WebControls.Repeater foo;

    protected global::System.Web.UI.WebControls.HyperLink SupportHyperLink;

    protected global::System.Web.UI.WebControls.ContentPlaceHolder PageScriptsContent;
}
