// ReSharper disable InconsistentNaming

public partial class contentPages_Services
{
    protected global::System.Web.UI.WebControls.Image LineWorker;
}
