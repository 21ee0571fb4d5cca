/*
 * Shows a signed-in member two lists for the session's utility: messages and outages. Both come
 * from the GetCommunicationsByType procedure, called with types MESSAGE and OUTAGE. Each result
 * table gets one ExpressionFormat per column that wraps the value in a td cell. BindTable then
 * gives the repeater header, item, alternating and footer templates and binds it. All of this
 * happens only on the first load.
 */
using System;
using System.Data;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using LANSARAUtilityServices;
using DaltaVia.contentPages.Member.MemberReport.WebReporting;

namespace DaltaVia.contentPages.Member
{
    public partial class MemberCommunications : Page
    {
        protected Repeater MessagesRepeater;
        protected Repeater OutagesRepeater;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Postbacks skip all loading.
            if (Page.IsPostBack) return;

            // Response.Redirect ends the response, so nothing below runs without a member in
            // session.
            if (Session["Member"] == null)
                Response.Redirect("~/contentpages/MemberLogin.aspx");

            // Single quotes are doubled so the value stays inside the quoted literal; for example
            // a'b becomes 'a''b'. A missing UtilityId converts to an empty string.
            var exec = "EXEC GetCommunicationsByType @UtilityId='" + Convert.ToString(Session["UtilityId"]).Replace("'", "''") + "'";


            var messageSet = new DataSet();
            DataTable messageTable;
            // A separate DataAccess is opened and disposed for each query.
            using (var db = new DataAccess("LANSARALinkSQL"))
            {
                messageTable = db.runQuery(exec + ", @Type = 'MESSAGE'");
            }
            messageSet.Tables.Add(messageTable);

            var messageIndex = 0;
            // The array is sized to the column count, so each column gets one format in table
            // order.
            var messageFormats = new ExpressionFormat[messageTable.Columns.Count];
            foreach (
                var column in messageTable.Columns.Cast<DataColumn>())
            {
                messageFormats[messageIndex] = new ExpressionFormat(column.ColumnName, "<td>{0}</td>");
                messageIndex++;
            }

            // messageSet.Tables[0] is the same messageTable that was just added.
            BindTable(MessagesRepeater, messageSet.Tables[0], messageFormats, "MessagesTable");

            var outageSet = new DataSet();
            DataTable outageTable;
            using (var db = new DataAccess("LANSARALinkSQL"))
            {
                // Same procedure and formatting as the message list, with the OUTAGE type.
                outageTable = db.runQuery(exec + ", @Type = 'OUTAGE'");
            }
            outageSet.Tables.Add(outageTable);

            var outageIndex = 0;
            var outageFormats = new ExpressionFormat[outageTable.Columns.Count];
            foreach (
                var column in outageTable.Columns.Cast<DataColumn>())
            {
                outageFormats[outageIndex] = new ExpressionFormat(column.ColumnName, "<td>{0}</td>");
                outageIndex++;
            }

            BindTable(OutagesRepeater, outageSet.Tables[0], outageFormats, "OutagesTable");
        }

        /// <summary>Shows the table in the repeater through the report table templates.</summary>
        private static void BindTable(Repeater repeater, DataTable table, ExpressionFormat[] formats, string tableName)
        {
            // All four templates get the same formats and table name, so header cells line up with
            // row cells. DataBind comes only after every template is set.
            repeater.DataSource = table;
            repeater.HeaderTemplate = new LANSARATableTemplate(ListItemType.Header, formats, tableName);
            repeater.ItemTemplate = new LANSARATableTemplate(ListItemType.Item, formats, tableName);
            repeater.AlternatingItemTemplate = new LANSARATableTemplate(ListItemType.AlternatingItem, formats, tableName);
            repeater.FooterTemplate = new LANSARATableTemplate(ListItemType.Footer, formats, tableName);
            repeater.DataBind();
        }
    }
}
