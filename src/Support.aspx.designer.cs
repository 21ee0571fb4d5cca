// ReSharper disable InconsistentNaming

public partial class contentPages_Support
{
    protected global::System.Web.UI.WebControls.Image imgTab_End;

    protected global::System.Web.UI.WebControls.Image img1x1;

    protected global::System.Web.UI.WebControls.Button btnTeamViewer;
}
