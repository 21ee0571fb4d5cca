/*
 * Static page code-behind; Page_Load is empty and runs no logic.
 */
using System;
using System.Web.UI.WebControls;

public class contentPages_Directors : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        
    }
}
