/*
 * Lets a contact linked to several members choose which member the session acts for. On first
 * load, DropDown1 is filled with the members joined to Session["MemberContactId"], and the
 * session's current MemberId is preselected. Choosing another entry updates the MemberInfo in
 * session and the separate session keys derived from it. The user is then sent to the member page
 * if the new member is not a dealer.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using DaltaVia.Classes;

namespace DaltaVia.contentPages.Member
{
    public partial class ContentPagesMemberDealer : System.Web.UI.Page
    {
        /// <summary>
        /// Filled by BindDropDown; a new instance is created for each request, so it holds rows
        /// only on the first load.
        /// </summary>
        DataTable dt = new DataTable();

        protected void Page_Load(object sender, EventArgs e)
        {            
            // Binding only on first load means a postback does not overwrite the user's selection.
            if (!IsPostBack)
            {
                BindDropDown();
            }
        }

        /// <summary>
        /// Requires a MemberInfo in Session["Member"]. Dealers stay on this page, and everyone else
        /// is redirected.
        /// </summary>
        private void RedirectMember()
        {
            MemberInfo memberInfo = (MemberInfo)Session["Member"];
            if (!memberInfo.IsDealer)
            {
                Response.Redirect("~/contentpages/Member/Member.aspx");
            }
        }

        /// <summary>
        /// MemberId is set before GetUtilityIdByMemberId and GetIsDealerByMemberId are called on
        /// the same object, so the two lookups run after the change.
        /// </summary>
        protected void DropDown1_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            MemberInfo memberInfo = (MemberInfo)Session["Member"];
            memberInfo.UtilityName = DropDown1.SelectedItem.Text;
            memberInfo.MemberId = Convert.ToInt32(DropDown1.SelectedItem.Value);
            memberInfo.UtilityId = memberInfo.GetUtilityIdByMemberId();
            memberInfo.IsDealer = memberInfo.GetIsDealerByMemberId();
            // The separate keys are rewritten so pages reading Session["UtilityId"] or
            // Session["MemberId"] see the newly chosen member.
            Session["UtilityName"] = memberInfo.UtilityName;
            Session["MemberId"] = memberInfo.MemberId;
            Session["UtilityId"] = memberInfo.UtilityId;
            Session["Member"] = memberInfo;
            Session["IsDealer"] = memberInfo.IsDealer;
            RedirectMember();
        }

        protected void BindDropDown()
        {
            // A missing session value converts to 0.
            int memberContactId = Convert.ToInt32(Session["MemberContactId"]);                    
            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["LanvoTixSQL"].ToString());
            SqlCommand cmd = conn.CreateCommand();
            cmd.CommandType = CommandType.Text; 
            cmd.CommandText = @"SELECT M.coop_id AS CoopId
                                        ,M.Name AS Name
                                        ,M.MemberID AS MemberID
                                        ,MC.[MC_ID] AS MC_ID
                                   FROM Members_Contacts MC WITH (NOLOCK)  
                                   JOIN Members_MembersContacts MMC WITH (NOLOCK) 
                                     ON MMC.MC_ID = MC.MC_ID  
                                   JOIN Members M WITH (NOLOCK) 
                                     ON MMC.MemberID = M.MemberID 
                                  WHERE MC.MC_ID = @MemberContactID
                               ORDER BY M.Name ";
            // The contact id is sent as an int parameter, and the results are sorted by member
            // name.
            cmd.Parameters.AddWithValue("@MemberContactID", memberContactId);
            SqlDataAdapter da = new SqlDataAdapter(cmd); 
            // this will query your database and return the result to your datatable 
            da.Fill(dt);            
            DropDown1.DataSource = dt; 
            DropDown1.DataBind();
            // Preselects the item whose value matches the session's current MemberId text.
            DropDown1.SelectedValue = Convert.ToString(Session["MemberId"]); 
        }
    }
}
