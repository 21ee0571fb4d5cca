namespace DaltaVia.contentPages.Member
{
    public partial class ContentPagesMemberProfile
    {
        protected global::System.Web.UI.WebControls.Image imgMemberDealerProfile;
        protected global::System.Web.UI.WebControls.DataList ProfileDataList;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl Message;
        protected global::System.Web.UI.WebControls.HyperLink ResetPasswordLink;
        protected global::System.Web.UI.WebControls.SqlDataSource ProfileDataSource;
    }
}
