namespace DaltaVia.contentPages.Member
{
    public partial class MarketingMaterials
    {
        protected global::AjaxControlToolkit.Accordion Accordion1;
        protected global::AjaxControlToolkit.AccordionPane AccordionPane1;
        protected global::System.Web.UI.WebControls.Literal billStuffers;
        protected global::AjaxControlToolkit.AccordionPane AccordionPane2;
        protected global::System.Web.UI.WebControls.Literal printAds;
        protected global::AjaxControlToolkit.AccordionPane AccordionPane3;
        protected global::System.Web.UI.WebControls.Literal webAds;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink5;
    }
}
