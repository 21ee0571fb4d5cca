namespace DaltaVia.contentPages.Member
{
    public partial class Reports
    {
        protected global::System.Web.UI.WebControls.DropDownList reportSelect;
    }
}
