namespace DaltaVia.contentPages.Member
{
    public partial class ContentPagesMemberDealer
    {
        protected global::System.Web.UI.WebControls.Image imgDealersHOME;
        protected global::System.Web.UI.WebControls.Image imgTab_End;
        protected global::System.Web.UI.WebControls.Image img1x1;
        protected global::System.Web.UI.WebControls.DropDownList DropDown1;
    }
}
