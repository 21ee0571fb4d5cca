public partial class contentPages_Member_Procedures
{
    protected global::System.Web.UI.WebControls.Image imgmMemberNew2LANSARA;

    protected global::System.Web.UI.WebControls.HyperLink HyperLink1;

    protected global::System.Web.UI.WebControls.Image Image2;
}
