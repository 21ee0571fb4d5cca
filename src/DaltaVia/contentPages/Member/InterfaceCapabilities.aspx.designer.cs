namespace DaltaVia.contentPages.Member
{
    public partial class InterfaceCapabilities
    {
        protected global::System.Web.UI.WebControls.HyperLink HyperLink1;
        protected global::System.Web.UI.WebControls.Image Image2;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink4;
        protected global::System.Web.UI.WebControls.Image Image4;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink2;
        protected global::System.Web.UI.WebControls.Image Image1;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink5;
        protected global::System.Web.UI.WebControls.Image Image5;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink6;
        protected global::System.Web.UI.WebControls.Image Image6;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink3;
        protected global::System.Web.UI.WebControls.Image Image3;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink8;
        protected global::System.Web.UI.WebControls.Image Image8;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink9;
        protected global::System.Web.UI.WebControls.Image Image9;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink10;
        protected global::System.Web.UI.WebControls.Image Image10;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink11;
        protected global::System.Web.UI.WebControls.Image Image11;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink12;
        protected global::System.Web.UI.WebControls.Image Image12;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink13;
        protected global::System.Web.UI.WebControls.Image Image13;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink14;
        protected global::System.Web.UI.WebControls.Image Image14;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink15;
        protected global::System.Web.UI.WebControls.Image Image15;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink18;
        protected global::System.Web.UI.WebControls.Image Image18;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink19;
        protected global::System.Web.UI.WebControls.Image Image19;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink7;
        protected global::System.Web.UI.WebControls.Image Image7;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink16;
        protected global::System.Web.UI.WebControls.Image Image16;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink17;
        protected global::System.Web.UI.WebControls.Image Image17;
    }
}
