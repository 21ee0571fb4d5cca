/*
 * Code-behind with an empty Page_Load; its image and hyperlink fields are not touched by this
 * class.
 */
using System;
using System.Data.SqlClient;
using System.Web.UI.WebControls;

public class contentPages_Member_LANSARALinkOnline : System.Web.UI.Page
{
    protected Image imgDNP;
    protected Image imgTab_End;
    protected Image img1x1;
    protected HyperLink HyperLink1;

    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
