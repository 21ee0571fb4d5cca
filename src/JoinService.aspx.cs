// ReSharper disable InconsistentNaming
using System;

public partial class contentPages_JoinService : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Every request to this page is sent straight on to the Join page under contentPages.
        Response.Redirect("~/contentPages/About LANSARA/Join.aspx");
    }
}
