/*
 * The button handler sends the visitor to one of two remote desktop web addresses, chosen by where
 * the request comes from.
 */
using System;
using System.Web.UI.WebControls;

public class contentPages_Member_ManitouAccess : System.Web.UI.Page
{
    protected Image imgmMonitou;
    protected Image imgTab_End;
    protected Image img1x1;
    protected Image imgterminal_screen;
    protected Button Button1;

    protected void Page_Load(object sender, EventArgs e)
    {
    }

    protected void GoToTerminal(object sender, EventArgs e)
    {
        // Loopback and the listed private-network prefixes get the internal address; every other
        // client gets the public one.
        if (Request.ServerVariables["REMOTE_ADDR"].StartsWith("192.168") || Request.ServerVariables["REMOTE_ADDR"] == "127.0.0.1" || Request.ServerVariables["REMOTE_ADDR"].StartsWith("10.10.100"))
        {
            // Passing false leaves the response running, so the page lifecycle continues after the
            // redirect header is set.
            Response.Redirect("https://terminal01.internal.example/rdweb/?cmdManitou=Access+Manitou", false);
        }
        else
        {
            Response.Redirect("https://remote.example/rdweb/?cmdManitou=Access+Manitou", false);
        }
    }
}
