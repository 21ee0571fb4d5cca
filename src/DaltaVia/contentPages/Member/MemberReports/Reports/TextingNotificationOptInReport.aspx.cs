/*
 * Lists the phone numbers that opted in to texting for the current utility under a keyword taken
 * from the request. On every load it asks the texting service wrapper for send tags and keeps
 * those whose Tag equals the session's UtilityId. It then turns them into a DataTable by
 * reflection and binds a two-column table of CellNumber and AddDate.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using TextPower.DataTypes;
using TextPower.Client;

namespace DaltaVia.contentPages.Member.MemberReports.Reports
{
    using WebReporting = DaltaVia.contentPages.Member.MemberReport.WebReporting;
    public class TextingNotificationOptInReport : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected Repeater Repeater1;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Digit runs become "*", as in the error report; a missing keyWord throws.
            string keyWord = Regex.Replace(Request["keyWord"], @"\d+", "*");
            string utilityId = Convert.ToString(Session["UtilityId"]);

            var textpower = new TextPowerWrapper(false)
            {
                BasicServicesEndpoint = "https://secure.textpower.com/TPIServices/BasicMessageServices.asmx",
                UID = "YOUR_TEXTPOWER_UID",
                PWD = "YOUR_TEXTPOWER_PASSWORD",
                Campaign = "LANSARA Connect",
                Keyword = keyWord
            };

            // Tags must match the UtilityId exactly, case included. A missing session value
            // becomes an empty string through Convert.ToString, which matches only empty tags.
            var members = new List<TagObject>(textpower.GetSendTags().Where(
                member => member.Tag == utilityId));
            DataSet data = new DataSet();
            DataTable results = ListToDataTable(members);
            data.Tables.Add(results);
            Repeater1.DataSource = data.Tables[0];

            //-- Repeater 
            WebReporting.ExpressionFormat[] _expressions = new WebReporting.ExpressionFormat[2];
            _expressions[0] = new WebReporting.ExpressionFormat("CellNumber", "<td>{0}</td>");
            _expressions[1] = new WebReporting.ExpressionFormat("AddDate", "<td>{0}</td>");

            Repeater1.HeaderTemplate = new WebReporting.LANSARATableTemplate
           (ListItemType.Header, _expressions, "GridView1");
            Repeater1.ItemTemplate = new WebReporting.LANSARATableTemplate
                (ListItemType.Item, _expressions, "GridView1");
            Repeater1.AlternatingItemTemplate = new WebReporting.LANSARATableTemplate
                (ListItemType.AlternatingItem, _expressions, "GridView1");
            Repeater1.FooterTemplate = new WebReporting.LANSARATableTemplate
                (ListItemType.Footer, _expressions, "GridView1");
            Repeater1.DataBind();
        }

        /// <summary>
        /// Builds one column per public property of T, typed as that property, then one row per
        /// item, so an empty list gives a table with columns and no rows. A property type that
        /// DataColumn cannot hold, such as Nullable&lt;T&gt;, makes the column add throw.
        /// </summary>
        public static DataTable ListToDataTable<T>(List<T> list)
        {
            DataTable dt = new DataTable();
            foreach (var info in typeof(T).GetProperties())
            {
                dt.Columns.Add(new DataColumn(info.Name, info.PropertyType));
            }

            foreach (T t in list)
            {
                DataRow row = dt.NewRow();
                foreach (var info in typeof(T).GetProperties())
                {
                    row[info.Name] = info.GetValue(t, null);
                }
                dt.Rows.Add(row);
            }

            return dt;
        }
    }
}
