public partial class contentPages_Member_UserConference
{
    protected global::System.Web.UI.WebControls.Image imgMetrcisHOME;

    protected global::System.Web.UI.WebControls.Image imgTab_End;

    protected global::System.Web.UI.WebControls.Image img1x1;

    protected global::System.Web.UI.WebControls.Image Image4;

    protected global::System.Web.UI.WebControls.Image Image2;

    protected global::System.Web.UI.WebControls.Image Image6;

    protected global::System.Web.UI.WebControls.Image Image8;

    protected global::System.Web.UI.WebControls.Image Image10;

    protected global::System.Web.UI.WebControls.Image Image12;

    protected global::System.Web.UI.WebControls.Image Image14;

    protected global::System.Web.UI.WebControls.Image Image16;

    protected global::System.Web.UI.WebControls.Image Image18;

    protected global::System.Web.UI.WebControls.Image Image20;

    protected global::System.Web.UI.WebControls.Image Image22;
}
