/*
 * Empty Page_Load; the declared repeater and news data source get no setup here.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

public partial class contentPages_News : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
}
