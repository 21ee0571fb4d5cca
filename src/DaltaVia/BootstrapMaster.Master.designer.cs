namespace DaltaVia
{
    public partial class BootstrapMaster
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead pageHead;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.ContentPlaceHolder ContentBody;

        protected global::System.Web.UI.WebControls.ContentPlaceHolder ScriptHolder;
    }
}
