/*
 * Code-behind with an empty Page_Load; the page runs no server logic.
 */
using System;
using System.Web.UI.WebControls;

// ReSharper disable InconsistentNaming

public partial class contentPages_Services : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
}
