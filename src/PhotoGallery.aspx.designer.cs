public partial class contentPages_Member_PhotoGallery
{
    protected global::System.Web.UI.WebControls.Image imgPhotGal;

    protected global::System.Web.UI.WebControls.Image imgTab_End;

    protected global::System.Web.UI.WebControls.Image img1x1;

    protected global::System.Web.UI.WebControls.HyperLink HyperLink1;

    protected global::System.Web.UI.WebControls.Image Image2;

    protected global::System.Web.UI.WebControls.HyperLink HyperLink2;

    protected global::System.Web.UI.WebControls.Image Image4;

    protected global::System.Web.UI.WebControls.HyperLink HyperLink3;

    protected global::System.Web.UI.WebControls.Image Image6;

    protected global::System.Web.UI.WebControls.HyperLink HyperLink4;

    protected global::System.Web.UI.WebControls.Image Image8;

    protected global::System.Web.UI.WebControls.HyperLink HyperLink5;

    protected global::System.Web.UI.WebControls.Image Image10;

    protected global::System.Web.UI.WebControls.HyperLink HyperLink6;

    protected global::System.Web.UI.WebControls.Image Image12;

    protected global::System.Web.UI.WebControls.HyperLink HyperLink7;

    protected global::System.Web.UI.WebControls.Image Image14;
}
