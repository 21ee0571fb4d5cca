/*
 * Signs staff in as a member. Page_Load echoes the encoded user name and then checks the caller's
 * address. For an allowed address, it passes UserName and UserPass to Login. Login fills the same
 * session keys as the member login page before forms authentication redirects. On any failure an
 * alert script is registered instead.
 */
using System;
using System.Linq;
using System.Net;
using System.Web;
using System.Web.UI;
using System.Web.Security;
using DaltaVia.Classes;

namespace DaltaVia.contentPages
{
    public partial class ContentPagesImpersonate : Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Encoded so the echoed name renders as text.
            past.Text = HttpUtility.HtmlEncode(Request["UserName"]);

            if (IsInternalAddress(Request.ServerVariables["REMOTE_ADDR"]))
                if (Login(Request["UserName"], Request["UserPass"]))
                    FormsAuthentication.RedirectFromLoginPage(Request["UserName"], false);
                else
                    Alert("Login Failed", "Invalid Login");
            else
                Alert("Local only", "Impersonate only allowed inside LANSARA network");
        }

        private static bool IsInternalAddress(string remoteAddr)
        {
            IPAddress address;
            if (!IPAddress.TryParse(remoteAddr, out address))
                return false;
            if (address.IsIPv4MappedToIPv6)
                address = address.MapToIPv4();
            var text = address.ToString();
            var prefixes = new[] { "10.10.100", "192.168.4", "192.168.1", "172.18.200", "172.18.205", "127.0.0" };
            return prefixes.Any(p => text.StartsWith(p, StringComparison.Ordinal));
        }

        private bool Login(string userName, string password)
        {
            // Turns spaces back into plus signs, because a plus in a query string is decoded as a
            // space. A null or blank password is passed unchanged.
            if (!string.IsNullOrWhiteSpace(password))
                password = password.Replace(" ", "+");

            // Staff sign in as the member with its stored password hash.
            var member = new MemberInfo();
            member.MemberLogin(userName, password);
            // A positive MemberId marks a successful sign-in.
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
            return false;
        }

        /// <summary>
        /// name is the script key, so a second registration with the same key on one page emits
        /// nothing more.
        /// </summary>
        private void Alert(string name, string message)
        {
            var script = "<script language=JavaScript>alert('" + message + "');</script>";
            ClientScript.RegisterClientScriptBlock(GetType(), name, script);
        }
    }
}
