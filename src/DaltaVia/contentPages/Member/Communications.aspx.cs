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
            if (Page.IsPostBack) return;

            if (Session["Member"] == null)
                Response.Redirect("~/contentpages/MemberLogin.aspx");

            var exec = "EXEC GetCommunicationsByType @UtilityId='" + Convert.ToString(Session["UtilityId"]).Replace("'", "''") + "'";


            var dataSet = new DataSet();
            DataTable dataTable1;
            using (var db = new DataAccess("LANSARALinkSQL"))
            {
                dataTable1 = db.runQuery(exec + ", @Type = 'MESSAGE'");
            }
            dataSet.Tables.Add(dataTable1);

            var i1 = 0;
            var expressionFormats1 = new ExpressionFormat[dataTable1.Columns.Count];
            foreach (
                var column in dataTable1.Columns.Cast<DataColumn>())
            {
                expressionFormats1[i1] = new ExpressionFormat(column.ColumnName, "<td>{0}</td>");
                i1++;
            }

            BindTable(MessagesRepeater, dataSet.Tables[0], expressionFormats1, "MessagesTable");

            var dataSet2 = new DataSet();
            DataTable dataTable2;
            using (var db = new DataAccess("LANSARALinkSQL"))
            {
                dataTable2 = db.runQuery(exec + ", @Type = 'OUTAGE'");
            }
            dataSet2.Tables.Add(dataTable2);

            var i2 = 0;
            var expressionFormats2 = new ExpressionFormat[dataTable2.Columns.Count];
            foreach (
                var column in dataTable2.Columns.Cast<DataColumn>())
            {
                expressionFormats2[i2] = new ExpressionFormat(column.ColumnName, "<td>{0}</td>");
                i2++;
            }

            BindTable(OutagesRepeater, dataSet2.Tables[0], expressionFormats2, "OutagesTable");
        }

        /// <summary>Shows the table in the repeater through the report table templates.</summary>
        private static void BindTable(Repeater repeater, DataTable table, ExpressionFormat[] formats, string tableName)
        {
            repeater.DataSource = table;
            repeater.HeaderTemplate = new LANSARATableTemplate(ListItemType.Header, formats, tableName);
            repeater.ItemTemplate = new LANSARATableTemplate(ListItemType.Item, formats, tableName);
            repeater.AlternatingItemTemplate = new LANSARATableTemplate(ListItemType.AlternatingItem, formats, tableName);
            repeater.FooterTemplate = new LANSARATableTemplate(ListItemType.Footer, formats, tableName);
            repeater.DataBind();
        }
    }
}
