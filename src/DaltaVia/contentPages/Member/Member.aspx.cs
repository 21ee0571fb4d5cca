/*
 * Landing page for a logged-in member contact. It lists the members that contact belongs to and,
 * when one is selected, reloads the session's member context. Page_Load sends requests with no
 * Member session entry to the login page and binds the list only on the first request. It then
 * calls RedirectDealer on every request, so dealer members always end up on the dealer page. The
 * selection handler changes the MemberInfo held in session and copies its values into separate
 * session keys, which other pages such as InformationPages and MemberService read.
 */
using System;
using System.Data;
using System.Configuration;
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
    public partial class ContentPagesMember : System.Web.UI.Page
    {
        SqlConnection conn;
        SqlDataAdapter da;
        DataTable dt = new DataTable();
        SqlCommand cmd;
        string sqlSelect;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["Member"] == null)
            {
                Response.Redirect("~/contentpages/MemberLogin.aspx");
            }

            if (IsPostBack == false)
            {
                BindDropDown();
            }
            RedirectDealer();
        }

        void RedirectDealer()
        {
            MemberInfo memberInfo;
            memberInfo = (MemberInfo) Session["Member"];
            if (memberInfo == null)
            {
                Response.Redirect("~/contentpages/MemberLogin.aspx");
                return;
            }

            if (memberInfo.IsDealer)
            {
                Response.Redirect("~/contentpages/Member/Dealer.aspx");
            }
        }
        protected void DropDown1_OnSelectedIndexChanged(object sender, EventArgs e)
        {

            MemberInfo memberInfo;

            memberInfo = (MemberInfo)Session["Member"];
            // MemberId must be set before the two lookups below, because both the utility id and
            // the dealer flag are derived from it.
            memberInfo.UtilityName = DropDown1.SelectedItem.Text;
            memberInfo.MemberId = Convert.ToInt32(DropDown1.SelectedItem.Value);
            memberInfo.UtilityId = memberInfo.GetUtilityIdByMemberId();
            memberInfo.IsDealer = memberInfo.GetIsDealerByMemberId();

            Session["Member"] = memberInfo;
            Session["UtilityName"] = memberInfo.UtilityName;
            Session["MemberId"] = memberInfo.MemberId;
            Session["UtilityId"] = memberInfo.UtilityId;
            Session["IsDealer"] = memberInfo.IsDealer;
            // This runs after the session update, so switching to a dealer member redirects at
            // once.
            RedirectDealer();



        }



        protected void BindDropDown()
        {
            // MemberContactId is converted to an int before it goes into the SQL text, so a
            // missing value becomes 0 and matches no contact.
            sqlSelect = " Select M.coop_id as CoopId,M.Name as Name,M.MemberID as MemberID,MC.[MC_ID] as MC_ID " 
                + " from Members_Contacts MC with (nolock)  "
                + "  join Members_MembersContacts MMC with (nolock) on  "
                + "  MMC.MC_ID = MC.MC_ID  "
                + "  join Members M with (nolock) on  "
	            + "  MMC.MemberID = M.MemberID "
                + " where MC.MC_ID = " + Convert.ToInt32(Session["MemberContactId"]).ToString()
                + " order by M.Name ";

            conn = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());
            cmd = new SqlCommand(sqlSelect, conn);
            da = new SqlDataAdapter(cmd);
            da.Fill(dt);
            DropDown1.DataSource = dt;
            DropDown1.DataBind();
            // This preselects the member held in session. The value must match one of the bound
            // MemberID values, otherwise the list throws.
            DropDown1.SelectedValue = Convert.ToString(Session["MemberId"]);
        }
    }
}
