// ReSharper disable InconsistentNaming

using System;

public partial class contentPages_PressReleases : System.Web.UI.Page
{
    /// <summary>
    /// Page_Load is empty; the page has no server-side logic.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
    }
}
