using System;
using System.Collections.Generic;
using DaltaVia.Classes;

namespace LanvoTix.Tests
{
    /// <summary>A member and contact seeded for one test.</summary>
    public class SeededMember
    {
        public int MemberId, ContactId;
        public string Email, Password;
    }

    public static class Members
    {
        public const string Password = "Secret1!";

        /// <summary>Seeds a new member (utility or dealer) with one contact whose password hash is stored.</summary>
        public static SeededMember Seed(string utilityId = "1001", bool isDealer = false, string password = Password)
        {
            var m = new SeededMember { Email = "m" + Guid.NewGuid().ToString("N") + "@test.example", Password = password };
            m.MemberId = Convert.ToInt32(Db.Query("INSERT INTO Members (Name, UtilityId, isDealer) VALUES (@p0, @p1, @p2) RETURNING MemberID",
                "Utility " + utilityId, utilityId, isDealer).Rows[0][0]);
            m.ContactId = Convert.ToInt32(Db.Query("INSERT INTO Members_Contacts (FirstName, LastName, Email, Password) VALUES ('Test', 'Member', @p0, @p1) RETURNING MC_ID",
                m.Email, MemberInfo.PasswordHash(m.Email, password)).Rows[0][0]);
            Db.Execute("INSERT INTO Members_MembersContacts (MemberID, MC_ID) VALUES (@p0, @p1)", m.MemberId, m.ContactId);
            return m;
        }

        /// <summary>Posts the login form as a browser does; returns the page it lands on.</summary>
        public static string LogIn(Browser browser, string email, string password)
        {
            string html = browser.Get("contentpages/MemberLogin.aspx");
            return browser.Post(html, new Dictionary<string, string>
            {
                ["$txtEmailAddress"] = email, ["$txtPassword"] = password, ["__EVENTTARGET"] = "ctl00$ContentBody$btnLogin"
            });
        }

        public static Browser SignIn(string utilityId = "1001", bool isDealer = false)
        {
            return SignIn(out _, utilityId, isDealer);
        }

        /// <summary>A browser signed in through MemberLogin as a newly seeded member's contact.</summary>
        public static Browser SignIn(out SeededMember member, string utilityId = "1001", bool isDealer = false)
        {
            member = Seed(utilityId, isDealer);
            var browser = new Browser();
            LogIn(browser, member.Email, member.Password);
            if (!browser.LastUrl.Contains(isDealer ? "/Dealer.aspx" : "/Member.aspx"))
                throw new Exception("Sign-in of " + member.Email + " ended at " + browser.LastUrl);
            return browser;
        }
    }
}
