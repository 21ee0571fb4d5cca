/*
 * Shows one public news story chosen by the NewsID query value through the page's data source;
 * SetVisible hides the image when the stored path is blank.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class contentPages_newsDetails : System.Web.UI.Page
{
    protected int id;
    protected void Page_Load(object sender, EventArgs e)
    {
        // A missing NewsID becomes 0 and a non-numeric one throws; as an int, only digits reach
        // the SQL.
        id = Convert.ToInt32(Request["NewsID"]);

        // Style 101 formats the date as mm/dd/yyyy, and each CR LF pair in the story becomes a
        // <br> tag.
        NewsDataSource.SelectCommand = "select n.newsID,convert(varchar, n.DateCreated, 101) as DateCreated,n.HeadLine, Replace(n.Story,Char(13) + Char(10),'<br>') as Story, (n.Image1) as Image1, d.DivisionNameShort,d.DivisionNameFull,d.DivisionID from News n,Divisions d where n.DivisionID = d.DivisionID and n.MemberOnly=d.MemberOnly and n.MemberOnly=0  and n.NewsID=" + id.ToString();
    }

    protected bool SetVisible(string ImageUrl)
    {

        if (ImageUrl.Trim() == "")
            return false;
        else
            return true;
    }
}
