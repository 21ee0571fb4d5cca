public partial class contentPages_MemberList
{
    protected global::System.Web.UI.WebControls.Image img1;

    protected global::System.Web.UI.WebControls.Repeater Repeater1;
}
