namespace DaltaVia.Controls
{
    public partial class Level2Tabs
    {
        protected global::System.Web.UI.WebControls.SiteMapDataSource SiteMapDataSource;
        protected global::System.Web.UI.WebControls.ListView MenuListView;
        protected global::System.Web.UI.WebControls.Literal SubMenu;
    }
}
