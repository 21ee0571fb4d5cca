/*
 * Lists the contacts linked to the member in Session["MemberId"] as a repeater table, but only
 * when that session value is non-empty; otherwise nothing is bound. The query returns unexpired,
 * undeleted contacts sorted by last and then first name, with an EmailLink column built in SQL as
 * a mailto anchor. Every result column becomes one table cell through a single format list shared
 * by all four repeater templates.
 */
using System;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using DaltaVia.contentPages.Member.MemberReport.WebReporting;
using LANSARAUtilityServices;

public partial class contentPages_MemberList : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!(string.IsNullOrEmpty(Convert.ToString(Session["MemberId"]))))
        {
            DataSet  ds = new DataSet();            
            DataTable dt;

            using (DataAccess da = new DataAccess("LanvoTixSQL"))
            using (SqlCommand sqlcmd = new SqlCommand())
            {
                sqlcmd.CommandType = CommandType.Text;
                sqlcmd.CommandText = "select MC_ID,Title,FirstName,LastName,'<a href=\"mailto:' + Email + '\">' + Email + '</a>' as EmailLink, Email, Phone,Mobile,Fax from Members_Contacts "
                 + " where 1=1 and "
                 + " MC_ID in (select MC_ID from Members_MembersContacts "
                 + " where  memberID= @MemberId) and ExpirationDate>getdate() and Del_Flag=0 order by lastname, firstname";
                // The member ID is passed as a string parameter, and the subquery on
                // Members_MembersContacts restricts results to that member's contacts.
                sqlcmd.Parameters.AddWithValue("@MemberId", Convert.ToString(Session["MemberId"]));
                dt = da.runSqlCommand(sqlcmd);
            }

            ds.Tables.Add(dt);

            Repeater1.DataSource = ds.Tables[0];
            int index = 0;
            // There is one format per column, in result order; the nine selected columns give nine
            // <td> cells per row, including MC_ID and both forms of Email.
            ExpressionFormat[] rptFormatList = new ExpressionFormat[dt.Columns.Count];
            foreach (DataColumn dc in dt.Columns)
            {
                rptFormatList[index] = new ExpressionFormat(dc.ColumnName, "<td>{0}</td>");
                index++;
            }

            Repeater1.HeaderTemplate = new LANSARATableTemplate(ListItemType.Header, rptFormatList, "GridView1");
            Repeater1.ItemTemplate = new LANSARATableTemplate(ListItemType.Item, rptFormatList, "GridView1");
            Repeater1.AlternatingItemTemplate = new LANSARATableTemplate(ListItemType.AlternatingItem, rptFormatList, "GridView1");
            Repeater1.FooterTemplate = new LANSARATableTemplate(ListItemType.Footer, rptFormatList, "GridView1");

            Repeater1.DataBind();
        }
    }
}
