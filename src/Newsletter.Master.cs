/*
 * Master page with an empty Page_Load; content pages fill its contBody placeholder.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

public partial class contentPages_Newsletters_Newsletter : System.Web.UI.MasterPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }

}
