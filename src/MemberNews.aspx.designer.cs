public partial class contentPages_Member_MemberNews
{
    protected global::System.Web.UI.WebControls.Image mMemberNewsImage;

    protected global::System.Web.UI.WebControls.Image imgTab_End;

    protected global::System.Web.UI.WebControls.Image img1x1;

    protected global::System.Web.UI.WebControls.Repeater NewsRepeater;

    protected global::System.Web.UI.WebControls.SqlDataSource NewsDataSource;
}
