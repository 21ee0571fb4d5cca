/*
 * Member page whose first load sends visitors without a Member session entry to the login page and
 * reads the utility id from session. HasCIS reports whether a utility has an enabled CIS interface
 * setting.
 */
using System;
using System.Web.UI.WebControls;
using System.Data;
using System.Configuration;
using System.Data.SqlClient;

using LANSARAUtilityServices;


public class contentPages_Member_LANSARALinkDNP : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            if (Session["Member"] == null)
            {
                // Redirect without a second argument ends the response, so an anonymous visitor
                // never reaches the session read below.
                Response.Redirect("~/contentpages/MemberLogin.aspx");
            }
            // A missing UtilityId session value becomes an empty string, not null.
            string utilityId = Convert.ToString(Session["UtilityId"]);
        }
    }

    /// <summary>
    /// Counts InterfaceSetting rows with Setting hostAddressCB for the utility and returns true
    /// when the count is above zero. A null utilityId is sent as DBNull, so the equality test
    /// matches no rows and the result is false.
    /// </summary>
    private bool HasCIS(string utilityId)
    {
        using (SqlCommand sqlcmd = new SqlCommand())
        {
            using (DataAccess da = new DataAccess("LANSARALinkSQL"))
            {
                sqlcmd.CommandType = CommandType.Text;
                sqlcmd.CommandText = "SELECT count(*) FROM [dbo].[InterfaceSetting] where UtilityId = @UtilityId and InterfaceType = 'CIS' and Enabled = '1' and Setting = 'hostAddressCB'";
                sqlcmd.Parameters.AddWithValue("@UtilityId", (object)utilityId ?? DBNull.Value);
                return da.runSqlCommandScalar<int>(sqlcmd) > 0;
            }
        }
    }
}
