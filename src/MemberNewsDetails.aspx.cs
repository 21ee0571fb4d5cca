/*
 * Shows one member-only news story chosen by the NewsID query value by setting the data source's
 * select command; SetVisible decides whether the story image appears.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class contentPages_Member_MemberNewsDetails : System.Web.UI.Page
{

    protected void Page_Load(object sender, EventArgs e)
    {
        // A missing NewsID becomes 0 and a non-numeric one throws; being an int, only digits reach
        // the SQL.
        int id = Convert.ToInt32(Request["NewsID"]);

        MemberNewsDetailsDataSource.SelectCommand = "select n.newsID,n.DateCreated,convert(varchar, n.DateCreated, 101) as DateCreatedFormatted, n.HeadLine, Replace(n.Story,Char(13) + Char(10),'<br>') as Story, ('~/' + n.Image1) as Image1, d.DivisionNameShort,d.DivisionNameFull,d.DivisionID from News n,Divisions d where n.DivisionID = d.DivisionID and n.MemberOnly=d.MemberOnly and n.MemberOnly=1  and n.NewsID=" + id.ToString();

    }

    protected bool SetVisible(string ImageUrl)
    {

        // Image1 is selected as '~/' plus the stored path, so an empty path yields exactly "~/"
        // and hides the image.
        if (ImageUrl.Trim() == "~/")
        {
            return false;
        }
        else
        {
            return true;
        }

    }
}
