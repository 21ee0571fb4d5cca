namespace DaltaVia
{
    public partial class Member
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::AjaxControlToolkit.ToolkitScriptManager ScriptManager1;

        protected global::System.Web.UI.WebControls.SiteMapDataSource SiteMap2DataSource;

        protected global::System.Web.UI.WebControls.ListView MenuListView;

        protected global::System.Web.UI.WebControls.LinkButton LogoutLink;

        protected global::System.Web.UI.WebControls.SiteMapDataSource SideBarSiteDataSource;

        protected global::System.Web.UI.WebControls.Repeater rptMenu;

        protected global::System.Web.UI.WebControls.ContentPlaceHolder ContentBody;

        protected global::System.Web.UI.WebControls.Image partner;

        protected global::System.Web.UI.WebControls.Repeater foo;

        protected global::System.Web.UI.WebControls.HyperLink SupportHyperLink;

        protected global::System.Web.UI.WebControls.HyperLink AdminHyperLink;

        protected global::System.Web.UI.WebControls.ContentPlaceHolder PageScriptsContent;
    }
}
