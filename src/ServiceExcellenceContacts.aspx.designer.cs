public partial class contentPages_Member_ServiceExcellenceContacts
{
    protected global::System.Web.UI.WebControls.Image imgmLANSARAMemSvc2;

    protected global::System.Web.UI.WebControls.HyperLink HyperLink1;

    protected global::System.Web.UI.WebControls.Image Image2;
}
