/*
 * Code-behind with an empty Page_Load; no server code prepares this page.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class contentPages_Member_PhotoGallery : System.Web.UI.Page
{

    protected void Page_Load(object sender, EventArgs e)
    {

    }

}
