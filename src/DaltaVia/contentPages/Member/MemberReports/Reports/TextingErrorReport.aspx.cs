/*
 * Runs a texting error report for the session's utility over a start and end time held in hidden
 * fields, filtered by a keyword from the request. Whatever columns the stored procedure returns
 * are rendered as an HTML table in a repeater, because the button handler builds one cell format
 * per result column.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DaltaVia.contentPages.Member.MemberReports.Reports
{
    using WebReporting = DaltaVia.contentPages.Member.MemberReport.WebReporting;
    public class TextingErrorReport : System.Web.UI.Page
    {
        protected HiddenField starttime;
        protected HiddenField endtime;
        protected Button RunRpt;
        protected UpdatePanel reports;
        protected Repeater ReportRepeater;

        /// <summary>
        /// Raises the async postback timeout to 1260 seconds on every load, one minute above the
        /// 1200-second command timeout, so a slow query hits the database timeout before the
        /// partial-page request gives up.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            //Sets Async Timeout to 21 mins
             ScriptManager.GetCurrent(this).AsyncPostBackTimeout = 1260;
        }

        protected void RunRptClick(object sender, EventArgs e)
        {
            // Each run of digits becomes one "*", e.g. "Outage2" becomes "Outage*" and "a1b22"
            // becomes "a*b*". A request without a keyWord value makes Regex.Replace throw
            // ArgumentNullException.
            string keyWord = Regex.Replace(Request["keyWord"], @"\d+", "*");
            string utilityID = System.Convert.ToString(Session["UtilityId"]);

            DataSet data = new DataSet();
            DataTable results;

            using (LANSARAUtilityServices.DataAccess dataAcessor = new LANSARAUtilityServices.DataAccess("LANSARALinkSQL"))
            {
                SqlCommand sqlcommand = new SqlCommand();
                sqlcommand.CommandTimeout = 1200;
                sqlcommand.CommandType = CommandType.StoredProcedure;
                sqlcommand.CommandText = "TextingErrorReport";
                sqlcommand.Parameters.AddWithValue("@UtilityId", utilityID);
                sqlcommand.Parameters.AddWithValue("@Keyword", keyWord);
                sqlcommand.Parameters.AddWithValue("@StartTime", starttime.Value);
                sqlcommand.Parameters.AddWithValue("@EndTime", endtime.Value);
                results = dataAcessor.runSqlCommand(sqlcommand);
            }

            data.Tables.Add(results);
            ReportRepeater.DataSource = data.Tables[0];


            int x = 0;
            // Sized to the column count so every column gets a plain td cell format, in column
            // order.
            WebReporting.ExpressionFormat[] _expressions = new WebReporting.ExpressionFormat[results.Columns.Count];
            foreach (var Column in results.Columns.Cast<DataColumn>())
            {
                _expressions[x] = new WebReporting.ExpressionFormat(Column.ColumnName, "<td>{0}</td>");
                x++;
            }
            // All four templates share one expression array, so the header, rows and footer line
            // up column for column.
            ReportRepeater.HeaderTemplate = new WebReporting.LANSARATableTemplate
                (ListItemType.Header, _expressions, "GridView1");
            ReportRepeater.ItemTemplate = new WebReporting.LANSARATableTemplate
                (ListItemType.Item, _expressions, "GridView1");
            ReportRepeater.AlternatingItemTemplate = new WebReporting.LANSARATableTemplate
                (ListItemType.AlternatingItem, _expressions, "GridView1");
            ReportRepeater.FooterTemplate = new WebReporting.LANSARATableTemplate
                (ListItemType.Footer, _expressions, "GridView1");
            ReportRepeater.DataBind();
        }
    }
}
