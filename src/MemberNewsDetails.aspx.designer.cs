public partial class contentPages_Member_MemberNewsDetails
{
    protected global::System.Web.UI.WebControls.Image mMemberNewsImage;

    protected global::System.Web.UI.WebControls.Image imgTab_End;

    protected global::System.Web.UI.WebControls.Image img1x1;

    protected global::System.Web.UI.WebControls.Repeater MemberNewsRepeater;

    protected global::System.Web.UI.WebControls.HyperLink top;

    protected global::System.Web.UI.WebControls.SqlDataSource MemberNewsDetailsDataSource;
}
