/*
 * Static page code-behind; Page_Load is empty and runs no logic.
 */
using System;
using System.Web.UI.WebControls;

public class contentPages_History : System.Web.UI.Page
{
    protected Image Image1;

    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
