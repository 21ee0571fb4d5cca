/*
 * Shows one event by completing the data source's query on load, using the EventID request value.
 */
using System;
using System.Web.UI.WebControls;

public class contentPages_EventDetails : System.Web.UI.Page
{
    protected Repeater Repeater1;
    protected SqlDataSource EventDataSource;
    protected int id;
    protected void Page_Load(object sender, EventArgs e)
    {

        // A missing EventID gives null, which Convert.ToInt32 turns into 0; non-numeric text
        // throws FormatException.
        id = Convert.ToInt32(Request["EventID"]);
        // The text is appended to the SelectCommand already set on the source, starting with a
        // bare column name. That command must therefore end where a column list can continue.
        // CONVERT style 101 renders the dates as mm/dd/yyyy.
        EventDataSource.SelectCommand = EventDataSource.SelectCommand + @" t.EventTypeName " +
"  ,CONVERT(VARCHAR, e.EventStartTime, 101) as EventStartDate " +
"  ,CONVERT(VARCHAR, e.EventEndTime, 101) as EventEndDate" +
"  ,e.EventLocation " +
"  ,e.EventLink " +
"  ,e.EventLinkText " +
"  ,e.EventName From [LanvoTix].[dbo].[EventType] t , [LanvoTix].[dbo].[Event] e Where t.EventTypeID = e.EventTypeID and e.EventID = " + id.ToString();
        
    }
}
