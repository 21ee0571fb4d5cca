/*
 * Static page code-behind; Page_Load is empty and runs no logic.
 */
using System;
using System.Web.UI.WebControls;

public class contentPages_GetHere : System.Web.UI.Page
{
    protected Image imgTN260;

    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
