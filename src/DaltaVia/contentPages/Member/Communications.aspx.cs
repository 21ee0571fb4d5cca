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

            MessagesRepeater.DataSource = dataSet.Tables[0];
            MessagesRepeater.HeaderTemplate = new LANSARATableTemplate(ListItemType.Header, expressionFormats1, "MessagesTable");
            MessagesRepeater.ItemTemplate = new LANSARATableTemplate(ListItemType.Item, expressionFormats1, "MessagesTable");
            MessagesRepeater.AlternatingItemTemplate = new LANSARATableTemplate(ListItemType.AlternatingItem, expressionFormats1, "MessagesTable");
            MessagesRepeater.FooterTemplate = new LANSARATableTemplate(ListItemType.Footer, expressionFormats1, "MessagesTable");
            MessagesRepeater.DataBind();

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

            OutagesRepeater.DataSource = dataSet2.Tables[0];
            OutagesRepeater.HeaderTemplate = new LANSARATableTemplate(ListItemType.Header, expressionFormats2, "OutagesTable");
            OutagesRepeater.ItemTemplate = new LANSARATableTemplate(ListItemType.Item, expressionFormats2, "OutagesTable");
            OutagesRepeater.AlternatingItemTemplate = new LANSARATableTemplate(ListItemType.AlternatingItem, expressionFormats2, "OutagesTable");
            OutagesRepeater.FooterTemplate = new LANSARATableTemplate(ListItemType.Footer, expressionFormats2, "OutagesTable");
            OutagesRepeater.DataBind();
        }
    }
}
