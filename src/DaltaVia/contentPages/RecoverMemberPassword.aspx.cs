/*
 * Emails a password reset link. SubmitButton_Click trims the address and calls SendPasswordEmail.
 * That method gets a token from MemberInfo.GetResetToken and mails a link to ResetPassword
 * carrying the encoded address as un and the token as pw. The label reports the result either way.
 */
using System;
using System.Web;
using System.Web.UI;
using DaltaVia.Classes;

namespace DaltaVia.contentPages
{
    public partial class ContentPagesRecoverMemberPassword : Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void SubmitButton_Click(object sender, EventArgs e)
        {
            var emailAddress = UserNameTextBox.Text.Trim();
            if (SendPasswordEmail(emailAddress))
                ResultsLabel.Text = @"Password reset emailed to: " + emailAddress;
            else
                ResultsLabel.Text = @"Unable to send password reset link to: " + emailAddress;
            // Disabled after a single attempt, whatever the outcome.
            SubmitButton.Enabled = false;
        }

        protected bool SendPasswordEmail(string emailAddress)
        {
            try
            {
                var token = MemberInfo.GetResetToken(emailAddress);
                // A null token means no email is sent.
                if (token == null)
                    return false;

                // The token is not URL-encoded, which is why ResetPassword turns spaces back into
                // plus signs.
                var mailBody = "Please click the following link to reset your password: " +
                               "<a href=https://web.company.example/contentpages/ResetPassword.aspx?un=" +
                               HttpUtility.UrlEncode(emailAddress) + "&pw=" + token + ">Reset Password</a>";

                var subject = "LANSARA Member Password Reset Link";
                // Only "Success" returns true; any exception also yields false.
                var response = Routines.SendEmail(emailAddress, Routines.FromEmail, subject, mailBody);
                if (response == "Success")
                    return true;
            }
            catch
            {
                return false;
            }
            return false;
        }
    }
}
