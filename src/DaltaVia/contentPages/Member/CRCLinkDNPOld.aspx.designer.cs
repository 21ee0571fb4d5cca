namespace DaltaVia.contentPages.Member
{
    public partial class CRCLinkDNPOld
    {
        protected global::System.Web.UI.WebControls.Image imgDNP;
        protected global::System.Web.UI.WebControls.MultiView MultiViewTabs;
        protected global::System.Web.UI.WebControls.View TabsView1;
        protected global::System.Web.UI.WebControls.LinkButton ListAllDNPLink;
        protected global::System.Web.UI.WebControls.LinkButton AddNewDNPLink;
        protected global::System.Web.UI.WebControls.LinkButton ExportBtn;
        protected global::System.Web.UI.WebControls.Image Image1;
        protected global::System.Web.UI.WebControls.View TabsView2;
        protected global::System.Web.UI.WebControls.LinkButton LinkButton1;
        protected global::System.Web.UI.WebControls.LinkButton LinkButton2;
        protected global::System.Web.UI.WebControls.MultiView MultiViewContent;
        protected global::System.Web.UI.WebControls.View ContentView1;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
        protected global::System.Web.UI.WebControls.View ContentView2;
        protected global::System.Web.UI.WebControls.TextBox AccountTextBox;
        protected global::System.Web.UI.WebControls.TextBox PhoneTextBox;
        protected global::System.Web.UI.WebControls.TextBox NameTextBox;
        protected global::System.Web.UI.WebControls.LinkButton SearchBtn;
        protected global::System.Web.UI.WebControls.View ContentView3;
        protected global::System.Web.UI.WebControls.GridView GridView2;
        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource2;
        protected global::System.Web.UI.WebControls.View ContentView4;
        protected global::System.Web.UI.WebControls.DetailsView AddDNPDetailsView1;
        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource3;
    }
}
