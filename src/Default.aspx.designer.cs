// ReSharper disable InconsistentNaming

public partial class _Default
{
    protected global::System.Web.UI.WebControls.HyperLink ContactCenter;

    protected global::System.Web.UI.WebControls.HyperLink CentralStation;

    protected global::System.Web.UI.WebControls.Image imgPartner;
}
