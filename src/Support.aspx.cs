/*
 * Support page code-behind with an empty Page_Load; each of its two button click handlers
 * redirects the browser to a fixed executable download, which ends the current request.
 */
using System;
using System.Web.UI.WebControls;

// ReSharper disable InconsistentNaming

public partial class contentPages_Support : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }

    protected void btnRequest_Click(object sender, EventArgs e)
    {
        Response.Redirect("https://web.coop.example/uploads/Data/support/crcencrypted.exe");
    }

    protected void btnTeamViewer_Click(object sender, EventArgs e)
    {
        Response.Redirect("https://web.coop.example/uploads/Data/support/LANSARATeamViewer.exe");
    }
}
