/*
 * Builds a public news archive grouped by month, optionally limited to the division given by the
 * divID query value. Page_Load stores that ID in the id field, which getDivisionNameFull,
 * loadMonthsYears and loadArticles all read, so it must be set before they run. The two SQL
 * strings fill a months table and an articles table in one DataSet, linked by a relation on
 * MonthYear. The outer repeater binds the months, and showArticles binds each month's child
 * articles into its nested repeater.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Configuration;
using System.Data;

public partial class contentPages_NewsArchive : System.Web.UI.Page
{
    protected int id;
    protected void Page_Load(object sender, EventArgs e)
    {
        // A missing divID becomes 0, and any value of 0 or below means all divisions; in that case
        // the title is just " News Archive".
        id = Convert.ToInt32(Request["divID"]);

        if (id > 0)
        {
            DivisionNameFull.Text = getDivisionNameFull() + " News Archive";
        }
        else
        {
            DivisionNameFull.Text = " News Archive";
        }


        string  strArticles;

        DataSet ds = new DataSet();

        string strMonthsYears = loadMonthsYears();
        strArticles = loadArticles();

        SqlConnection cnn = new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());
        SqlCommand cmdMonthsYears = new SqlCommand(strMonthsYears, cnn);
        SqlCommand cmdArticles = new SqlCommand(strArticles, cnn);
        SqlDataAdapter adpMonthsYears = new SqlDataAdapter(cmdMonthsYears);
        SqlDataAdapter adpArticles = new SqlDataAdapter(cmdArticles);

        // Each Fill opens the shared connection and closes it again, because the connection is not
        // open beforehand.
        adpMonthsYears.Fill(ds, "MonthsYears");
        adpArticles.Fill(ds, "Articles");

        // Creating the relation adds a unique constraint on the months' MonthYear and a foreign
        // key on the articles. Both hold because the month query groups by MonthYear and both
        // queries apply the same division and MemberOnly filters.
        DataRelation DR_MonthYearToArticles = new DataRelation("MonthYearToArticl", ds.Tables["MonthsYears"].Columns["MonthYear"], ds.Tables["Articles"].Columns["MonthYear"]);
        ds.Relations.Add(DR_MonthYearToArticles);

        RepMonthsYears.DataSource = ds.Tables["MonthsYears"].DefaultView;
        RepMonthsYears.DataBind();

    }

    protected string loadMonthsYears()
    {
        string str;

        // MonthYear is the year, a comma and the unpadded month; for example, March 2019 gives
        // "2019,3". It is only a join key, and sorting uses the numeric year and month.
        str = " select  DATEName(Mm, n.DateCreated) as 'Months' , " +
            " DATEPART(Yy, n.DateCreated) as 'Years', " +
            " (CONVERT(varchar,DATEPART(Yy, n.DateCreated)) + ',' + CONVERT(varchar,DATEPART(Mm, n.DateCreated))) as 'MonthYear', " +
            " DATEPART(Mm, n.DateCreated) as 'MonthNumber'   from News n,Divisions d " +
            " where n.DivisionID=d.DivisionID and n.MemberOnly=d.MemberOnly and n.MemberOnly=0";

        if (id > 0)
        {
            // id is an int, so only its digits are appended here and in loadArticles.
            str = str + " and d.DivisionID = " + id.ToString();

        }

        str = str +
            " group by  DATEName(Mm, n.DateCreated), DATEPART(Yy, n.DateCreated), (CONVERT(varchar,DATEPART(Yy, n.DateCreated)) + ',' + CONVERT(varchar,DATEPART(Mm, n.DateCreated))), DATEPART(Mm, n.DateCreated)  ";
        str = str +
            " order by DATEPART(Yy, n.DateCreated)  desc,DATEPART(Mm, n.DateCreated)   desc";

        return str;

    }

    protected string loadArticles()
    {
        string str;
        str = " select n.NewsID,n.DateCreated,n.HeadLine,n.Story,n.Image1,d.DivisionNameShort,d.DivisionNameFull,  " +
        " (CONVERT(varchar,DATEPART(Yy, n.DateCreated)) + ',' + CONVERT(varchar,DATEPART(Mm, n.DateCreated))) as 'MonthYear'   from News n,Divisions d where n.DivisionID=d.DivisionID " +
         " and n.MemberOnly=d.MemberOnly and n.MemberOnly=0 ";

        if (id > 0)
        {
            str = str + " and d.DivisionID = " + id.ToString();

        }
        str = str + " order by n.DateCreated desc ";

        return str;
    }
    protected void showArticles(object sender, RepeaterItemEventArgs e)
    {
        // Header, footer and separator items carry no data row, so only item and alternating-item
        // rows get a child view.
        if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
        {
            DataRowView MonthYearRow = (DataRowView)e.Item.DataItem;
            // The relation name must match exactly the one added in Page_Load.
            DataView Articles = MonthYearRow.CreateChildView("MonthYearToArticl");
            Repeater RepArticles = (Repeater)e.Item.FindControl("RepArticles");
            RepArticles.DataSource = Articles;
            RepArticles.DataBind();
        }
    }
    protected string getDivisionNameFull()
    {
        SqlConnection cnn = new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());

        SqlCommand cmdDivisionName = new SqlCommand("select DivisionNameFull from divisions where divisionID=" + id.ToString() + " and MemberOnly=0"
        , cnn);

        using (cnn)
        {
            cnn.Open();

            // If no public division has this ID, ExecuteScalar returns null and the ToString call
            // throws.
            return cmdDivisionName.ExecuteScalar().ToString();
        }

    }
}
