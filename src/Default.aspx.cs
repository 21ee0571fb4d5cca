/*
 * Code-behind for the default page; its Page_Load does nothing.
 */
using System;
using System.Web.UI.WebControls;

// ReSharper disable InconsistentNaming

public partial class _Default : System.Web.UI.Page
{

    protected void Page_Load(object sender, EventArgs e)
    {
    }
}
