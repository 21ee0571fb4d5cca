/*
 * Lists a member's metrics reports. On the first request from a logged-in member,
 * SetMetricsReportDataSource builds the report data source's SQL from the MemberId of the
 * MemberInfo in session.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DaltaVia.Classes;

namespace DaltaVia.contentPages.Member
{
    public partial class ContentPagesMemberMetrics : System.Web.UI.Page
    {        
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["Member"] == null)
            {
                Response.Redirect("~/contentpages/MemberLogin.aspx");
            }

            if (IsPostBack == false)
            {
               SetMetricsReportDataSource();
            }
        }

        protected void SetMetricsReportDataSource()
        {
            MemberInfo memberInfo;
            memberInfo = (MemberInfo)Session["Member"];

            // Two result sets for the member's coop are unioned, both skipping rows with Del_Flag
            // set. One is the report with the highest ReportID, the other is every report for
            // December of the previous calendar year. UNION drops a row that appears in both. The
            // month name comes from adding ReportMonth - 1 months to SQL's zero date, so 3 gives
            // March. ReportStrongName gets the site base address in front of it to form a link.
            string selectCommand = " select Coop_ID,datename(month,dateadd(month, ReportMonth - 1, 0)) as ReportMonth,ReportYear,ReportID,'https://portal.example' + ReportStrongName as ReportStrongName,CreatedDate " +
                                   "   from MetricReports where Coop_ID= (select COOP_ID from Members where MemberID=" + memberInfo.MemberId.ToString() + ")  " +
                                   "  and Del_Flag=0 and ReportID=( " +
                                   "	select top 1 ReportID " +
                                   "	from MetricReports where Coop_ID= (select COOP_ID from Members where MemberID=" + memberInfo.MemberId.ToString() + ") " +
                                   "	and Del_Flag=0 order by ReportID desc " +
                                   " ) " +
                                   " union  " +
                                   " select  Coop_ID,datename(month,dateadd(month, ReportMonth - 1, 0)) as ReportMonth,ReportYear,ReportID,'https://portal.example' + ReportStrongName as ReportStrongNam,CreatedDate  " +
                                   "  from MetricReports where Coop_ID= (select COOP_ID from Members where MemberID=" + memberInfo.MemberId.ToString() + ") " +
                                   " and Del_Flag=0 and ReportYear=(select datepart(year,getdate())-1) and ReportMonth=12 ";

            MetricsReportDataSource.SelectCommand = selectCommand;
        }
    }
}
