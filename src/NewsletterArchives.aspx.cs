/*
 * Empty Page_Load; the declared newsletters repeater and data source get no setup here.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class contentPages_NewsletterArchives : System.Web.UI.Page
{

    protected void Page_Load(object sender, EventArgs e)
    {

    }

}
