public partial class contentPages_NewsArchive
{
    protected global::System.Web.UI.WebControls.Label DivisionNameFull;

    protected global::System.Web.UI.WebControls.Repeater RepMonthsYears;
}
