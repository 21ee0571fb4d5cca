/*
 * Replaces the page output with an RSS 2.0 document that lists the ten newest public news stories.
 * Page_Load writes the channel header, writes one item per reader row, then closes the channel and
 * rss elements and ends the response.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using System.Data.SqlClient;

public partial class contentPages_NewsFeed : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

        // Clearing the response and setting the text/xml type come first, so no buffered page
        // markup precedes the XML declaration.
        Response.Clear();
        Response.ContentType = "text/xml";

        XmlTextWriter xWriter = new XmlTextWriter(Response.OutputStream, Encoding.UTF8);
        xWriter.WriteStartDocument();

        xWriter.WriteStartElement("rss");
        xWriter.WriteAttributeString("version", "2.0");

        xWriter.WriteStartElement("channel");

        xWriter.WriteElementString("title", "LANSARA News Feed");

        xWriter.WriteElementString("link", "https://www.northwind.example/contentpages/newsfeed.aspx");

        xWriter.WriteElementString("description", "The latest news from Northwind Dispatch Group.");

        xWriter.WriteElementString("copyright", "(c) 2010, Northwind Dispatch Group. All rights reserved.");

        // ttl lets feed readers cache the channel for 5 minutes.
        xWriter.WriteElementString("ttl", "5");


        using (SqlConnection cnn = new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString()))
        {
            cnn.Open();

            SqlCommand cmdNews = new SqlCommand(" select top(10) n.HeadLine as HeadLine, n.Story, n.NewsID, n.DateCreated   from News n,Divisions d " +
     "   where n.DivisionID=d.DivisionID    and n.MemberOnly=d.MemberOnly    and n.MemberOnly=0  order by n.DateCreated desc", cnn);

            using (SqlDataReader rdr = cmdNews.ExecuteReader())
            while (rdr.Read())
            {

                xWriter.WriteStartElement("item");
                // Ordinals 0 to 3 follow the select list: headline, story, NewsID, DateCreated.
                xWriter.WriteElementString("title", rdr.GetString(0));
                xWriter.WriteElementString("description", rdr.GetString(1));
                xWriter.WriteElementString("link", "https://www.northwind.example/contentPages/newsDetails.aspx?NewsID=" + rdr.GetInt32(2).ToString());
                // The "R" format gives the RFC 1123 form that RSS pubDate uses, such as "Tue, 05
                // Mar 2019 14:30:00 GMT"; the stored time is written without conversion to UTC.
                xWriter.WriteElementString("pubDate", rdr.GetDateTime(3).ToString("R"));
                xWriter.WriteEndElement();

            }
        }


        xWriter.WriteEndElement();
        xWriter.WriteEndElement();
        xWriter.WriteEndDocument();

        xWriter.Flush();
        xWriter.Close();
        // Ending the response keeps the page's own markup from being appended after the feed.
        Response.End();
    }

}
