/*
 * Completes a password reset. Page_Load reads the user name from un and the token from pw, falling
 * back to Session["Hash"]. It redirects to login if either is missing. btnSubmit_Click passes
 * both, with the new password, to MemberInfo.ResetRequest. On success it signs in with the new
 * password, fills the session keys and redirects. On failure it shows the warning.
 */
using System;
using System.Web.UI;
using DaltaVia.Classes;

namespace DaltaVia.contentPages
{
    public partial class ResetPassword : Page
    {
        /// <summary>
        /// Filled on every Page_Load, including postbacks, because page fields don't survive
        /// between requests; btnSubmit_Click relies on that.
        /// </summary>
        private string _userName = "";
        private string _resetToken = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            _userName = Request.QueryString["un"];
            // A token in the query string takes precedence over the one in session.
            _resetToken = Request.QueryString["pw"] ?? (string)Session["Hash"];
            // Restores plus signs that query-string decoding turned into spaces.
            if (!string.IsNullOrWhiteSpace(_resetToken)) _resetToken = _resetToken.Replace(" ", "+");

            if (string.IsNullOrWhiteSpace(_userName) || string.IsNullOrWhiteSpace(_resetToken))
                Response.Redirect("MemberLogin.aspx");

            lblEmail.Text = _userName;
        }

        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            var memberInfo = new MemberInfo();
            if (memberInfo.ResetRequest(_userName, _resetToken, txtPasswordOne.Text.Trim()))
            {
                // If this sign-in returns no positive MemberId, the session keys stay unset but
                // the redirect below still happens.
                var member = new MemberInfo(_userName, txtPasswordTwo.Text.Trim());
                if (member.MemberId > 0)
                {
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
                }
                System.Web.Security.FormsAuthentication.RedirectFromLoginPage(_userName, false);
            }
            else
            {
                WarningLabel.Text = "Password reset failed: " + memberInfo.Warning;
                WarningLabel.Visible = true;
            }
        }
    }
}
