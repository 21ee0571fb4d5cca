/*
 * Signs members in. On the first load, requests from two fixed addresses get test credentials from
 * app settings prefilled. btnLogin_Click checks validation and calls Login with the trimmed
 * fields, then either redirects through forms authentication or shows a message. A successful
 * Login fills the session keys. A MemberId of -1 stores a fresh reset token and sends the user to
 * ResetPassword. Anything else registers an alert with member.Warning.
 */
using System;
using System.Configuration;
using System.Web.Security;
using System.Web.UI;
using DaltaVia.Classes;

namespace DaltaVia.contentPages
{
    public partial class ContentPagesMemberLogin : Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (IsPostBack) return;

            if (Request.ServerVariables["REMOTE_ADDR"] != "10.10.100.53" &&
                Request.ServerVariables["REMOTE_ADDR"] != "127.0.0.1") return;

            txtEmailAddress.Text = ConfigurationManager.AppSettings["TestLoginEmail"];
            // Sets the value attribute rather than Text so that a password-mode text box still
            // renders the prefilled value.
            txtPassword.Attributes["value"] = ConfigurationManager.AppSettings["TestLoginPassword"];
        }

        protected void btnLogin_Click(object sender, EventArgs e)
        {
            // Stops if any validator on the page failed.
            if (!Page.IsValid)
                return;

            if (Login(txtEmailAddress.Text.Trim(), txtPassword.Text.Trim()))
                FormsAuthentication.RedirectFromLoginPage(txtEmailAddress.Text, false);
            else
                lblMessage.Text = "Invalid Login, please try again";
        }

        private void Alert(string name, string message)
        {
            var script = "<script language=JavaScript>alert('" + message + "');</script>";
            ClientScript.RegisterClientScriptBlock(GetType(), name, script);
        }

        private bool Login(string userName, string password)
        {
            var member = new MemberInfo(userName, password);
            // A positive MemberId means the credentials were accepted.
            if (member.MemberId > 0)
            {
                //save the variables into our cookie variable
                Session["Member"] = member;
                Session["MemberId"] = member.MemberId;
                Session["MemberContactId"] = member.MemberContactId;
                Session["FirstName"] = member.FirstName;
                Session["LastName"] = member.LastName;
                Session["EmailAddress"] = member.EmailAddress;
                Session["UtilityId"] = member.UtilityId;
                Session["UtilityName"] = member.UtilityName;
                Session["IsMember"] = "1";
                Session["IsDealer"] = member.IsDealer;
                Session["IsLoggedIn"] = "1";
                return true;
            }

            // Response.Redirect ends the response here, so the alert below never runs for this
            // case.
            if (member.MemberId == -1)
            {
                // ResetPassword reads the reset token from the session.
                Session["Hash"] = MemberInfo.GetResetToken(txtEmailAddress.Text.Trim());
                Response.Redirect("ResetPassword.aspx?un=" + Server.UrlEncode(txtEmailAddress.Text.Trim()));
            }

            // Reached for every other MemberId, such as zero.
            Alert("Login Failed", member.Warning);
            return false;
        }
    }
}
