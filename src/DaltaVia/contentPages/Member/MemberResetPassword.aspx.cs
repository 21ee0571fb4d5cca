/*
 * Lets a signed-in member change their password. Page_Load sends visitors with no session member
 * to the login page and fills the email box from that member. ResetButton_Click then checks the
 * two new-password boxes and the email, confirms the old password through AuthenticateUser, and
 * applies ValidatePassword's complexity rules. It then stores PasswordHash of the email and new
 * password through ResetPassword. Every box is compared after trimming, and on success the button
 * and validators are disabled.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DaltaVia.contentPages.Member
{
    public partial class ContentPagesResetMemberPassword : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["Member"] == null)
            {
                // Redirect ends the response by default, so the cast below runs only when a member
                // is in session.
                Response.Redirect("~/contentpages/MemberLogin.aspx");
            }

            Classes.MemberInfo member = (Classes.MemberInfo)Session["Member"];
            EmailAddressTextBox.Text = member.EmailAddress;
        }

        protected void ResetButton_Click(object sender, EventArgs e)
        {
            // Cleared first so a message from an earlier click does not stay on screen when this
            // click passes every check.
            MessageLabel.Text = "";

            Classes.MemberInfo member = (Classes.MemberInfo)Session["Member"];

            // Both boxes are trimmed, so spaces around a new password are ignored here and in the
            // value hashed below.
            if (PasswordNew1TextBox.Text.Trim() != PasswordNew2TextBox.Text.Trim())
            {
                MessageLabel.Text = "Passwords do not match";
                return;
            }
            if (EmailAddressTextBox.Text.Trim() != member.EmailAddress)
            {
                MessageLabel.Text = "Email address is not the same as current user";
                return;
            }
            if (PasswordTextBox.Text.Trim() != member.GetPassword())
            {
                MessageLabel.Text = "Incorrect Old Password";
            }

            string password = PasswordNew1TextBox.Text.Trim();

            // Authentication with the old password decides whether a change happens at all; the
            // new password must then also pass ValidatePassword before anything is stored.
            if (member.AuthenticateUser(EmailAddressTextBox.Text.Trim(), PasswordTextBox.Text.Trim()))
            {
                if (member.ValidatePassword(password))
                {
                    // The hash is built from the trimmed email and the trimmed new password, the
                    // same values checked above.
                    string passwordNew = Classes.MemberInfo.PasswordHash(EmailAddressTextBox.Text.Trim(), PasswordNew1TextBox.Text.Trim());
                    member.ResetPassword(passwordNew);
                    MessageLabel.Text = "Password successfully reset.";
                    // After success the button and every validator are turned off together, so the
                    // page shows only the result message.
                    ResetButton.Enabled = false;
                    RequiredFieldValidator2.Enabled = false;
                    RequiredFieldValidator3.Enabled = false;
                    Requiredfieldvalidator4.Enabled = false;
                    rvPasswordValidator.Enabled = false;
                    Requiredfieldvalidator1.Enabled = false;
                }
                else
                {
                    MessageLabel.Text = "Password complexity rules not met.";
                }
                
            }
            else
            {
                MessageLabel.Text = "Old Password is not corrrect.";
            }
            
        }

        private void Alert(string name, string message)
        {
            // JavaScriptStringEncode escapes quotes and backslashes, so the message stays inside
            // the single-quoted alert string.
            var myScript = "<script language=JavaScript>alert('" + HttpUtility.JavaScriptStringEncode(message) + "');</script>";
            // Script blocks are keyed by page type and name, so a second registration with the
            // same name in one request is ignored.
            ClientScript.RegisterClientScriptBlock(this.GetType(), name, myScript);
        }
    }
}
