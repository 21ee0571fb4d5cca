/*
 * Lets a logged-in member contact view and edit their own profile in a DataList. PopulateList
 * reloads the contact for MemberContactId in session and rebinds after every change of state. The
 * Edit, Cancel and Update handlers set EditItemIndex and then call PopulateList, so the list
 * always shows current data in the right mode. Update reads each field from the edit template's
 * controls, requires the two email boxes to match, and saves through MemberContactEdit.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DaltaVia.Classes;

namespace DaltaVia.contentPages.Member
{
	public partial class ContentPagesMemberProfile : System.Web.UI.Page
	{

		protected void Page_Load(object sender, System.EventArgs e)
		{
            if (Session["Member"] == null)
            {
                Response.Redirect("~/contentpages/MemberLogin.aspx");
            }

            if (!this.Page.IsPostBack)
            {
                PopulateList();
            }
        }

        protected void PopulateList()
        {
            // Session["MemberContactId"].ToString() throws if the key is missing, so this depends
            // on login having set it.
            ProfileDataList.DataSource = MemberContactEdit.GetMemberContact(Convert.ToInt32(Session["MemberContactId"].ToString()));
            ProfileDataList.DataBind();
        }

        protected void ProfileDataList_Edit(object sender, System.Web.UI.WebControls.DataListCommandEventArgs e)
        {
            // A new EditItemIndex takes effect only when the list is bound again, which is why
            // every handler calls PopulateList afterwards.
            ProfileDataList.EditItemIndex = e.Item.ItemIndex;
            PopulateList();
        }

        protected void ProfileDataList_Cancel(object sender, System.Web.UI.WebControls.DataListCommandEventArgs e)
        {
            Message.InnerHtml = "";
            // -1 returns the list to display mode.
            ProfileDataList.EditItemIndex = -1;
            PopulateList();
        }

        protected void ProfileDataList_Update(object sender, System.Web.UI.WebControls.DataListCommandEventArgs e)
        {
            TextBox Email1 = (TextBox)e.Item.FindControl("Email1TextBox");
            TextBox Email2 = (TextBox)e.Item.FindControl("Email2TextBox");
            Message.InnerHtml = "";

            // Both values are trimmed before the comparison, so addresses that differ only in
            // surrounding spaces count as equal. On a mismatch nothing is saved and the list stays
            // in edit mode.
            if (Email1.Text.Trim() != Email2.Text.Trim())
            {
                Message.InnerHtml = "Email addresses must match";
                return;
            }
            else
            {
                // The control IDs used below must match the edit template. If one doesn't,
                // FindControl returns null and reading Text throws.
                MemberContactEdit contact = new MemberContactEdit(Convert.ToInt32(Session["MemberContactId"].ToString()));
                contact.Salutation = ((TextBox)e.Item.FindControl("SalutationTextBox")).Text.Trim();
                contact.Title = ((TextBox)e.Item.FindControl("TitleTextBox")).Text.Trim();
                contact.FirstName = ((TextBox)e.Item.FindControl("FirstNameTextBox")).Text.Trim();
                contact.LastName = ((TextBox)e.Item.FindControl("LastNameTextBox")).Text.Trim();

                contact.Email = Email1.Text.Trim();

                contact.MailingAddress1 = ((TextBox)e.Item.FindControl("MailingAddress1TextBox")).Text.Trim();
                contact.MailingAddress2 = ((TextBox)e.Item.FindControl("MailingAddress2TextBox")).Text.Trim();
                contact.MailingCity = ((TextBox)e.Item.FindControl("CityTextBox")).Text.Trim();
                contact.MailingState = ((TextBox)e.Item.FindControl("StateTextBox")).Text.Trim();
                contact.MailingZip = ((TextBox)e.Item.FindControl("ZipTextBox")).Text.Trim();
                contact.MailingCountry = ((TextBox)e.Item.FindControl("MailingCountryTextBox")).Text.Trim();

                contact.Phone = ((TextBox)e.Item.FindControl("PhoneTextBox")).Text.Trim();
                contact.Mobile = ((TextBox)e.Item.FindControl("MobileTextBox")).Text.Trim();
                contact.Fax = ((TextBox)e.Item.FindControl("FaxTextBox")).Text.Trim();
                contact.ENewsSubscription = ((CheckBox)e.Item.FindControl("ENewsSubscriptionCheckBox")).Checked;

                // Only a positive result leaves edit mode and reloads. Otherwise the user's edits
                // stay on screen along with the error message.
                if (contact.Update() > 0)
                {
                    ProfileDataList.EditItemIndex = -1;
                    PopulateList();
                }
                else
                {
                    Message.InnerHtml = "There was a problem updating the profile.";
                }

            }
        }

    }
}
