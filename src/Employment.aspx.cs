/*
 * Builds the job listings page. On every load it gives five data sources the same query for
 * current external offers, each matching a different Location text. It then binds the five lists
 * and hides each city or NoLocation section whose list came back empty. The lists must be bound
 * before any Items.Count check, because the counts come from binding. JobPanel and NoJobPanel are
 * switched using only the three city lists. The NoLocation and AllLocations lists never affect
 * that choice, and AllLocationsPanel is never hidden here.
 */
using System;
using System.Web.UI.WebControls;

public class contentPages_Employment : System.Web.UI.Page
{
    protected Panel NoJobPanel;
    protected Image PaycomLogo;
    protected Panel JobPanel;
    protected Panel NoLocationPanel;
    protected DataList NoLocationDataList;
    protected Panel AllLocationsPanel;
    protected DataList AllLocationsDataList;
    protected Panel AustinPanel;
    protected DataList AustinDataList;
    protected Panel DunlapPanel;
    protected DataList DunlapDataList;
    protected Panel AbilenePanel;
    protected DataList AbileneDataList;
    protected SqlDataSource AustinListSource;
    protected SqlDataSource DunlapListSource;
    protected SqlDataSource AbileneListSource;
    protected SqlDataSource NoLocationListSource;
    protected SqlDataSource AllLocationsListSource;

    protected void Page_Load(object sender, EventArgs e)
    {
        // This row filter is shared by all five queries: Location contains the given text,
        // OfferType is External, and the posting window covers the current time. A null StartTime
        // counts as already started and a null EndTime as never ending. For example, StartTime
        // null and EndTime yesterday makes isnull(EndTime, getdate()) yesterday, which fails the
        // >= getdate() test, so the row is dropped. Info has CR LF pairs turned into <br> for
        // display. Rows are ordered by Date only; SortOrder is selected but does not affect the
        // order.
        AustinListSource.SelectCommand =
 "SELECT " +
 "	[Date] " +
 "	,[Link] " +
 "	,[Title] " +
 "	,[Location] " +
 "	,[EmploymentID] " +
 "	,[SortOrder] " +
 "	,[OfferType] " +
 "	,Replace(Info, Char(13) + Char(10),'<br>') as Info " +
 "	,[StartTime] " +
 "	,[EndTime] " +
 " FROM EmploymentOpp " +
 " where Location like('%Austin%') and isnull(StartTime, getdate()) <= getdate() and isnull(EndTime, getdate()) >= getdate() and OfferType = 'External' " +
 "order by Date ";

        // Same query as the Austin source, but matching Dunlap in Location.
        DunlapListSource.SelectCommand =
 "SELECT " +
 "	[Date] " +
 "	,[Link] " +
 "	,[Title] " +
 "	,[Location] " +
 "	,[EmploymentID] " +
 "	,[SortOrder] " +
 "	,[OfferType] " +
 "	,Replace(Info, Char(13) + Char(10),'<br>') as Info " +
 "	,[StartTime] " +
 "	,[EndTime] " +      
 " FROM EmploymentOpp " +
 " where Location like('%Dunlap%') and isnull(StartTime, getdate()) <= getdate() and isnull(EndTime, getdate()) >= getdate() and OfferType = 'External' " +
 "order by Date ";

        // Same query as the Austin source, but matching Abilene in Location.
        AbileneListSource.SelectCommand =
 "SELECT " +
 "	[Date] " +
 "	,[Link] " +
 "	,[Title] " +
 "	,[Location] " +
 "	,[EmploymentID] " +
 "	,[SortOrder] " +
 "	,[OfferType] " +
 "	,Replace(Info, Char(13) + Char(10),'<br>') as Info " +
 "	,[StartTime] " +
 "	,[EndTime] " +
 " FROM EmploymentOpp " +
 " where Location like('%Abilene%') and isnull(StartTime, getdate()) <= getdate() and isnull(EndTime, getdate()) >= getdate() and OfferType = 'External' " +
 "order by Date ";

        // Matches Location values containing Always; these rows feed the NoLocation list.
        NoLocationListSource.SelectCommand =
 "SELECT " +
 "	[Date] " +
 "	,[Link] " +
 "	,[Title] " +
 "	,[Location] " +
 "	,[EmploymentID] " +
 "	,[SortOrder] " +
 "	,[OfferType] " +
 "	,Replace(Info, Char(13) + Char(10),'<br>') as Info " +
 "	,[StartTime] " +
 "	,[EndTime] " +
 " FROM EmploymentOpp " +
 " where Location like('%Always%') and isnull(StartTime, getdate()) <= getdate() and isnull(EndTime, getdate()) >= getdate() and OfferType = 'External' " +
 "order by Date ";

        // LIKE '%All%' matches any Location containing that text, so a row whose Location also
        // names a city can appear in both that city's list and this one.
        AllLocationsListSource.SelectCommand =
 "SELECT " +
 "	[Date] " +
 "	,[Link] " +
 "	,[Title] " +
 "	,[Location] " +
 "	,[EmploymentID] " +
 "	,[SortOrder] " +
 "	,[OfferType] " +
 "	,Replace(Info, Char(13) + Char(10),'<br>') as Info " +
 "	,[StartTime] " +
 "	,[EndTime] " +
 " FROM EmploymentOpp " +
 " where Location like('%All%') and isnull(StartTime, getdate()) <= getdate() and isnull(EndTime, getdate()) >= getdate() and OfferType = 'External' " +
 "order by Date ";

        // Binding runs the SelectCommand set above on each source. It must come before the
        // Items.Count checks below, which read the bound rows.
        AustinDataList.DataBind();
        DunlapDataList.DataBind();
        AbileneDataList.DataBind();
        NoLocationDataList.DataBind();
        AllLocationsDataList.DataBind();

        if (DunlapDataList.Items.Count <= 0) //if no rows to display - replacing with message                                        
            DunlapPanel.Visible = false;

        if (AustinDataList.Items.Count <= 0) //if no rows to display - replacing with message                                        
            AustinPanel.Visible = false;

        if (AbileneDataList.Items.Count <= 0) //if no rows to display - replacing with message                                        
            AbilenePanel.Visible = false;

        if (NoLocationDataList.Items.Count <= 0) //if no rows to display - replacing with message                                        
            NoLocationPanel.Visible = false;


        // Example: Austin 0, Dunlap 0 and Abilene 2 items take the else branch and show JobPanel.
        // NoJobPanel replaces it only when all three city lists are empty, even if NoLocation or
        // AllLocations returned rows.
        if ((AustinDataList.Items.Count <= 0) && (DunlapDataList.Items.Count <= 0) && (AbileneDataList.Items.Count <= 0))
        {
            NoJobPanel.Visible = true;
            JobPanel.Visible = false;
        }
        else
        {
            NoJobPanel.Visible = false;
            JobPanel.Visible = true;
        }
    }
}
