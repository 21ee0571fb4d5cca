namespace DaltaVia.contentPages.Member
{
    public partial class ContentPagesMember
    {
        protected global::System.Web.UI.WebControls.Image imgMetrcisHOME;
        protected global::System.Web.UI.WebControls.DropDownList DropDown1;
    }
}
