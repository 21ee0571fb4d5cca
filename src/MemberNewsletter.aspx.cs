/*
 * On every load, reads the link of the newest Member newsletter from the database and redirects
 * the visitor to it, so the page itself never renders.
 */
using System;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Configuration;
using System.Data;

public class contentPages_MemberNewsletter : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        DataSet ds = new DataSet();

        // TOP (1) with ORDER BY NewsDate DESC picks the single most recent Member newsletter.
        string Sqlstr =
            "SELECT top (1) [Link] " +
            " FROM [LanvoTix].[dbo].[Newsletters] " +
            " where Type = 'Member' " +
            " order by NewsDate desc ";
        SqlConnection myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());
        SqlDataAdapter myAdapter = new SqlDataAdapter(new SqlCommand(Sqlstr, myConnection));
        myAdapter.Fill(ds, "MemberNewsletter");

        // At least one matching row must exist, or Rows[0] throws. Redirect ends the response
        // here.
        Response.Redirect(ds.Tables["MemberNewsletter"].Rows[0]["Link"].ToString());
    }
}
