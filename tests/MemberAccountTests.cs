/*
 * Covers member sign-in and the account pages reached from it: login and logout, the return
 * address, forced reset of a weak password, the recovery mail, impersonation, switching between
 * utility and dealer members, profile edits and password change. Members.Seed creates a member
 * with a known email and password, and Members.SignIn and Members.LogIn go through the login form.
 * MemberInfo.PasswordHash gives the stored value for an email and password; several tests use it
 * to show that the hash never works as a password or in a reset link, but only through the
 * impersonation page. Outcomes are checked through the final address in LastUrl, the page text and
 * Members_Contacts rows.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using DaltaVia.Classes;
using Xunit;

namespace LanvoTix.Tests
{
    public class MemberAccountTests
    {
        /// <summary>
        /// Relative path; assertions prefix it with "/" so EndsWith matches a whole path segment.
        /// </summary>
        private const string MemberHome = "DaltaVia/contentPages/Member/Member.aspx";
        /// <summary>
        /// Absolute path of the page that unauthenticated requests end on.
        /// </summary>
        private const string Login = "/DaltaVia/contentPages/MemberLogin.aspx";

        /// <summary>
        /// Returns the numeric value of the first option marked selected, which is the member
        /// currently chosen in the member drop-down; an empty string when no option is selected.
        /// </summary>
        private static string SelectedValue(string html)
        {
            return Regex.Match(html, "<option selected=\"selected\" value=\"(\\d+)\"").Groups[1].Value;
        }

        [Fact]
        public void GoodLoginOpensTheMemberHomeWithTheMemberMenu()
        {
            var browser = new Browser();
            var member = Members.Seed();
            // The login page must not arrive with an address already filled in.
            Assert.DoesNotContain("test@company.example", browser.Get("contentpages/MemberLogin.aspx"));
            string html = Members.LogIn(browser, member.Email, member.Password);
            Assert.EndsWith("/" + MemberHome, browser.LastUrl);
            // The seeded member's utility name is shown, and the utility menu offers Change
            // Password but not Request Forms, which only the dealer page shows.
            Assert.Contains("Utility 1001", html);
            Assert.Contains("Change Password", html);
            Assert.DoesNotContain("Request Forms", html);
        }

        [Fact]
        public void WrongPasswordShowsTheWarningAndSignsNobodyIn()
        {
            var browser = new Browser();
            var member = Members.Seed();
            string html = Members.LogIn(browser, member.Email, "Wrong1!x");
            Assert.Contains("Invalid Login, please try again", html);
            Assert.Contains("Invalid Username or Password.", html);
            // Asking for the member home after the failed login lands on the login page, so no
            // session was created.
            browser.Get(MemberHome);
            Assert.EndsWith(Login, browser.LastUrl);
            // The stored hash is no password.
            Assert.Contains("Invalid Login, please try again", Members.LogIn(browser, member.Email, MemberInfo.PasswordHash(member.Email, member.Password)));
        }

        [Fact]
        public void MasterSendsAVisitorWithoutSessionToTheLogin()
        {
            var browser = new Browser();
            // The master page's check sends a visitor with no session from the dealer page to the
            // login page.
            browser.Get("contentpages/Member/Dealer.aspx");
            Assert.EndsWith(Login, browser.LastUrl);
        }

        [Fact]
        public void LogoutEndsTheSession()
        {
            var browser = Members.SignIn(out var member);
            // Logging out lands on the login page, and fetching the member home again also ends
            // there, proving the session is gone.
            browser.Click(browser.Get(MemberHome), "LogoutLink");
            Assert.EndsWith(Login, browser.LastUrl);
            browser.Get(MemberHome);
            Assert.EndsWith(Login, browser.LastUrl);
            // The login address with the page asked for, as the forms login redirect gives it, returns there.
            string html = browser.Get("contentpages/MemberLogin.aspx?ReturnUrl=%2fDaltaVia%2fcontentPages%2fMember%2fMemberProfile.aspx");
            // The login button is triggered through __EVENTTARGET as a postback, and the ReturnUrl
            // in the address decides where a successful login goes.
            browser.Post(html, new Dictionary<string, string>
            {
                ["$txtEmailAddress"] = member.Email, ["$txtPassword"] = member.Password, ["__EVENTTARGET"] = "ctl00$ContentBody$btnLogin"
            });
            Assert.EndsWith("/DaltaVia/contentPages/Member/MemberProfile.aspx", browser.LastUrl);
        }

        [Fact]
        public void WeakPasswordIsSentToResetPasswordWhichTakesOnlyAStrongOne()
        {
            var browser = new Browser();
            // The seeded password fails the password rules, so a correct login is diverted to the
            // reset page instead of the member home.
            var member = Members.Seed(password: "weakpass");
            string html = Members.LogIn(browser, member.Email, "weakpass");
            // The reset token stays in the session, out of the address.
            Assert.EndsWith("/ResetPassword.aspx?un=" + WebUtility.UrlEncode(member.Email), browser.LastUrl);

            // This candidate fails the rules, so the page stays on the reset form with the rules
            // message.
            html = browser.Post(html, new Dictionary<string, string> { ["$txtPasswordOne"] = "Weaker1", ["$txtPasswordTwo"] = "Weaker1", ["ctl00$ContentBody$btnSubmit"] = "Reset Password" });
            Assert.Contains("Your password does not match the Password Rules", html);

            // A password that meets the rules signs the member in; logging in from a fresh browser
            // proves it was stored.
            browser.Post(html, new Dictionary<string, string> { ["$txtPasswordOne"] = "Better1!", ["$txtPasswordTwo"] = "Better1!", ["ctl00$ContentBody$btnSubmit"] = "Reset Password" });
            Assert.EndsWith("/" + MemberHome, browser.LastUrl);
            var again = new Browser();
            Members.LogIn(again, member.Email, "Better1!");
            Assert.EndsWith("/" + MemberHome, again.LastUrl);
        }

        [Fact]
        public void ResetPasswordRefusesALinkWithTheStoredHash()
        {
            var browser = new Browser();
            var member = Members.Seed();
            // The link carries the stored hash as pw; the reset page must refuse to let it set a
            // new password.
            string html = browser.Get("DaltaVia/contentPages/ResetPassword.aspx?un=" + member.Email + "&pw=" + WebUtility.UrlEncode(MemberInfo.PasswordHash(member.Email, member.Password)));
            html = browser.Post(html, new Dictionary<string, string> { ["$txtPasswordOne"] = "Better1!", ["$txtPasswordTwo"] = "Better1!", ["ctl00$ContentBody$btnSubmit"] = "Reset Password" });
            Assert.Contains("Invalid reset page", html);
        }

        [Fact]
        public void RecoverMailsAResetLinkThatSetsANewPassword()
        {
            var browser = new Browser();
            var member = Members.Seed();
            string html = browser.Get("contentpages/RecoverMemberPassword.aspx");
            // The recovery form takes the member's email and reports where the link was sent.
            html = browser.Post(html, new Dictionary<string, string> { ["$UserNameTextBox"] = member.Email, ["ctl00$ContentBody$SubmitButton"] = "Send reset link" });
            Assert.Contains("Password reset emailed to: " + member.Email, html);

            // Waits for the mail to the member that mentions the reset page.
            string mail = Mail.WaitFor(member.Email, "ResetPassword.aspx");
            // The mailed link must not carry the stored password hash.
            Assert.DoesNotContain(MemberInfo.PasswordHash(member.Email, member.Password), mail);
            // The link names the production host; its own path and query are opened on this site.
            html = browser.Get(Regex.Match(mail, "https://[^/]+/(contentpages/ResetPassword\\.aspx\\?un=[^>\\s]+)").Groups[1].Value);
            browser.Post(html, new Dictionary<string, string> { ["$txtPasswordOne"] = "Better1!", ["$txtPasswordTwo"] = "Better1!", ["ctl00$ContentBody$btnSubmit"] = "Reset Password" });
            // Following the mailed link and submitting a strong password signs the member in.
            Assert.EndsWith("/" + MemberHome, browser.LastUrl);
        }

        [Fact]
        public void RecoverReportsAnUnknownAddress()
        {
            var browser = new Browser();
            string html = browser.Get("contentpages/RecoverMemberPassword.aspx");
            // A random address that no member has, so the recovery must fail.
            html = browser.Post(html, new Dictionary<string, string> { ["$UserNameTextBox"] = "nobody" + Guid.NewGuid().ToString("N") + "@test.example", ["ctl00$ContentBody$SubmitButton"] = "Send reset link" });
            Assert.Contains("Unable to send password reset link", html);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ImpersonateSignsInWithTheStoredHashOnly(bool rightHash)
        {
            var browser = new Browser();
            var member = Members.Seed();
            // The false case hashes a different password, so the stored value does not match.
            string hash = MemberInfo.PasswordHash(member.Email, rightHash ? member.Password : "Other1!x");
            // The false case also uses a name with an ampersand, which tests URL encoding on the
            // way in and HTML encoding on the way out.
            string user = rightHash ? member.Email : "Tom & Jerry";
            string html = browser.Get("DaltaVia/contentPages/Impersonate.aspx?UserName=" + WebUtility.UrlEncode(user) + "&UserPass=" + WebUtility.UrlEncode(hash));
            if (rightHash)
                Assert.EndsWith("/" + MemberHome, browser.LastUrl);
            else
            {
                Assert.Contains("Invalid Login", html);
                // The rejected user name is echoed with the ampersand HTML-encoded.
                Assert.Contains("User: <span id=\"past\">Tom &amp; Jerry</span>", html);
            }
        }

        [Fact]
        public void MemberHomeSwitchesToADealerMemberAndSendsItToTheDealerPage()
        {
            var browser = Members.SignIn(out var member);
            var dealer = Members.Seed("1004", isDealer: true);
            // The link row gives the signed-in contact access to the dealer member, so it appears
            // in the member drop-down.
            Db.Execute("INSERT INTO Members_MembersContacts (MemberID, MC_ID) VALUES (@p0, @p1)", dealer.MemberId, member.ContactId);

            string html = browser.Get(MemberHome);
            // The drop-down starts on the contact's own member.
            Assert.Equal(member.MemberId.ToString(), SelectedValue(html));
            // Choosing the dealer posts back from the drop-down; the site then switches members
            // and moves to the dealer page with the dealer selected.
            html = browser.Click(html, "DropDown1", new Dictionary<string, string> { ["$DropDown1"] = dealer.MemberId.ToString() });
            Assert.EndsWith("/DaltaVia/contentPages/Member/Dealer.aspx", browser.LastUrl);
            Assert.Equal(dealer.MemberId.ToString(), SelectedValue(html));
            Assert.Contains("Request Forms", html);
        }

        [Fact]
        public void DealerPageSwitchesToAUtilityMemberAndSendsItToTheMemberHome()
        {
            // Here the signed-in contact belongs to a dealer, and a utility member is linked to
            // it.
            var browser = Members.SignIn(out var dealer, "1002", isDealer: true);
            var utility = Members.Seed("1005");
            Db.Execute("INSERT INTO Members_MembersContacts (MemberID, MC_ID) VALUES (@p0, @p1)", utility.MemberId, dealer.ContactId);

            string html = browser.Get(MemberHome);
            // The member home forwards a dealer member straight to the dealer page.
            Assert.EndsWith("/DaltaVia/contentPages/Member/Dealer.aspx", browser.LastUrl);
            Assert.Contains("Request Forms", html);
            // Choosing the utility member sends the browser back to the member home with that
            // member selected.
            html = browser.Click(html, "DropDown1", new Dictionary<string, string> { ["$DropDown1"] = utility.MemberId.ToString() });
            Assert.EndsWith("/" + MemberHome, browser.LastUrl);
            Assert.Equal(utility.MemberId.ToString(), SelectedValue(html));
        }

        [Fact]
        public void ProfileEditsAndUpdatesTheContact()
        {
            var browser = Members.SignIn(out var member);
            // The edit button turns the profile into a form; the update then posts the changed
            // fields.
            string html = browser.Click(browser.Get("DaltaVia/contentPages/Member/MemberProfile.aspx"), "EditButton");
            html = browser.Click(html, "UpdateButton", new Dictionary<string, string> { ["$FirstNameTextBox"] = "Renamed", ["$CityTextBox"] = "Springfield" });
            Assert.Contains("Renamed", html);
            // After the update the page is read-only again, and the row shows the new first name
            // and city with the email untouched.
            Assert.DoesNotContain("UpdateButton", html);
            var row = Db.Query("SELECT FirstName, MailingCity, Email FROM Members_Contacts WHERE MC_ID = @p0", member.ContactId).Rows[0];
            Assert.Equal(new object[] { "Renamed", "Springfield", member.Email }, row.ItemArray);
        }

        [Fact]
        public void ProfileRefusesEmailsThatDiffer()
        {
            var browser = Members.SignIn(out var member);
            string html = browser.Click(browser.Get("DaltaVia/contentPages/Member/MemberProfile.aspx"), "EditButton");
            // Only the first email box is changed, so the two email fields differ; the whole
            // update is refused and the first name is not saved either.
            html = browser.Click(html, "UpdateButton", new Dictionary<string, string> { ["$Email1TextBox"] = "new" + member.Email, ["$FirstNameTextBox"] = "Renamed" });
            Assert.Contains("Email addresses must match", html);
            Assert.Equal("Test", Db.Query("SELECT FirstName FROM Members_Contacts WHERE MC_ID = @p0", member.ContactId).Rows[0][0]);
        }

        [Fact]
        public void ChangePasswordSetsTheNewPassword()
        {
            var browser = Members.SignIn(out var member);
            string html = browser.Get("DaltaVia/contentPages/Member/MemberResetPassword.aspx");
            // Old password, new password and its repeat all valid, so the change succeeds and a
            // fresh login with the new password reaches the member home.
            html = browser.Post(html, new Dictionary<string, string> { ["$PasswordTextBox"] = member.Password, ["$PasswordNew1TextBox"] = "Changed1!", ["$PasswordNew2TextBox"] = "Changed1!", ["ctl00$ContentBody$ResetButton"] = "Change Password" });
            Assert.Contains("Password successfully reset.", html);
            var again = new Browser();
            Members.LogIn(again, member.Email, "Changed1!");
            Assert.EndsWith("/" + MemberHome, again.LastUrl);
        }

        /// <summary>
        /// Each row breaks exactly one check and expects that check's message: repeat mismatch,
        /// wrong old password, then a new password that fails the complexity rules.
        /// </summary>
        [Theory]
        [InlineData(Members.Password, "Changed1!", "Changed2!", "Passwords do not match")]
        [InlineData("Wrong1!x", "Changed1!", "Changed1!", "Old Password is not corrrect.")]
        [InlineData(Members.Password, "changed1", "changed1", "Password complexity rules not met.")]
        public void ChangePasswordChecksInOrder(string old, string new1, string new2, string message)
        {
            var browser = Members.SignIn(out var member);
            string html = browser.Get("DaltaVia/contentPages/Member/MemberResetPassword.aspx");
            html = browser.Post(html, new Dictionary<string, string> { ["$PasswordTextBox"] = old, ["$PasswordNew1TextBox"] = new1, ["$PasswordNew2TextBox"] = new2, ["ctl00$ContentBody$ResetButton"] = "Change Password" });
            Assert.Contains(message, html);
            // Whatever the failure, the stored hash still matches the original password.
            Assert.Equal(MemberInfo.PasswordHash(member.Email, member.Password), Db.Query("SELECT Password FROM Members_Contacts WHERE MC_ID = @p0", member.ContactId).Rows[0][0]);
        }
    }
}
