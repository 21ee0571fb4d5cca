/*
 * Drives the member request forms end to end through a signed-in browser. Each test posts the
 * page's fields and button clicks, then checks the returned HTML, the stored rows and the mail
 * that was sent. Click builds one postback. Add chains Add New, the form's own steps and Submit.
 * AddFindModify runs the scenario shared by most facts: add a request, find it in the list, modify
 * it, then try to overwrite it from another utility. The remaining facts cover the forms menu, a
 * missing required field and deleting a child row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace LanvoTix.Tests
{
    public class RequestFormTests
    {
        /// <summary>
        /// Every control is posted under this naming-container prefix, so the field keys given to
        /// Click are bare control IDs such as "txtAccountNo".
        /// </summary>
        private const string Prefix = "ctl00$ContentBody$";
        /// <summary>
        /// Folder of most form pages; the change and delete request forms are called by their own
        /// paths instead.
        /// </summary>
        private const string Forms = "DaltaVia/contentPages/Member/MedicalSecurity/";

        /// <summary>
        /// Posts the page back with the given fields (control IDs) and a click on the button; a step
        /// "__X" ticks the check box X, which posts the page back itself.
        /// </summary>
        private static string Click(Browser browser, string html, string button, IDictionary<string, string> fields = null)
        {
            // Builds a new dictionary with the prefix added, so the entries set below never reach
            // the caller's dictionary. A null fields argument posts only the button.
            var values = (fields ?? new Dictionary<string, string>()).ToDictionary(f => Prefix + f.Key, f => f.Value);
            // A step starting with "__" is a check box, not a button. For example "__chkLegal"
            // posts chkLegal as "on" and names it in __EVENTTARGET, the way an auto-postback check
            // box submits.
            if (button.StartsWith("__"))
            {
                values[Prefix + button.Substring(2)] = "on";
                values["__EVENTTARGET"] = Prefix + button.Substring(2);
            }
            else values[Prefix + button] = "x";
            // The HTML returned here is what the next Click posts back, so calls chain from page
            // to page.
            return browser.Post(html, values);
        }

        private static string ModifyButton(string list, string text)
        {
            // Returns the unprefixed name of the btnModify button in the same table row as text.
            // The negative lookahead stops at </tr>, so a button from one row can't pair with text
            // from a later row. Singleline lets a row span several lines.
            return Regex.Match(list, "name=\"" + Regex.Escape(Prefix) + "([^\"]+btnModify)\"(?:(?!</tr>).)*" + Regex.Escape(text), RegexOptions.Singleline).Groups[1].Value;
        }

        private static Dictionary<string, string> Fields(params string[] pairs)
        {
            var fields = new Dictionary<string, string>();
            // Reads the arguments as key, value, key, value. A repeated key keeps its last value,
            // and an odd count throws IndexOutOfRangeException at the last key.
            for (int i = 0; i < pairs.Length; i += 2) fields[pairs[i]] = pairs[i + 1];
            return fields;
        }

        /// <summary>Add New, then each step posting the fields, then Submit; returns the list page.</summary>
        private static string Add(Browser browser, string page, Dictionary<string, string> fields, params string[] steps)
        {
            // Starts from a fresh GET, so every add begins on an empty form.
            string html = Click(browser, browser.Get(page), "buttonAddNew");
            // The same fields are posted with each step and again with Submit, so values typed
            // before a step survive its postback. With no steps, Submit follows Add New directly.
            foreach (var step in steps) html = Click(browser, html, step, fields);
            return Click(browser, html, "btnSubmit", fields);
        }

        /// <summary>
        /// A member of the utility adds a request with child rows, finds it in the list, modifies it
        /// under a new e-mail address and submits again: the request is stored for the utility with its
        /// child rows, each submit is mailed to the central station from the address on the form and
        /// shows its result; a member of another utility who posts the request's id changes nothing.
        /// </summary>
        private static void AddFindModify(string utility, string page, string table, string subject, string nameField,
            Dictionary<string, string> fields, string[] steps, string childTable = null, int children = 0)
        {
            // The out member supplies the e-mail address expected as the sender of the first mail.
            var browser = Members.SignIn(out var member, utility);
            // An eight-hex-digit random suffix makes the name unique to this run, so the
            // single-row query below and the Modify lookup find only this request.
            string name = "Name " + Guid.NewGuid().ToString("N").Substring(0, 8);
            // Writes into the caller's dictionary; every fact passes a fresh one built by Fields.
            fields[nameField] = name;
            string list = Add(browser, page, fields, steps);
            Assert.Contains(name, list);
            Assert.Contains(table + " added successfully", list);
            // Rows[0] requires the add to have stored a row. Its txtDealerID must equal the
            // signed-in utility.
            var row = Db.Query("SELECT RequestID, txtDealerID FROM " + table + " WHERE " + nameField + " = @p0", name).Rows[0];
            Assert.Equal(utility, row["txtDealerID"]);
            int id = (int)row["RequestID"];
            // The subject carries the new RequestID after "#", e.g. "Active Notification Request
            // #42", and the mail must come from the member's address.
            Mail.WaitFor("Subject: " + subject + " #" + id, "From: " + member.Email);
            if (childTable != null)
                Assert.Equal(children, Db.Query("SELECT * FROM " + childTable + " WHERE RequestID = @p0", id).Rows.Count);

            // Opens the stored request through the Modify button of its own list row; the form
            // must come back filled with the stored name.
            string html = Click(browser, list, ModifyButton(list, name));
            Assert.Contains("value=\"" + name + "\"", html);
            // Only check-box steps are replayed. For the medical form "__chkLegal" is ticked again
            // but "AddResponderButton" is not clicked, so no extra child row is added.
            foreach (var step in steps.Where(s => s.StartsWith("__"))) html = Click(browser, html, step);
            string email = "u" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@test.example";
            // Posts only the changed name and a new e-mail address; every other field is taken
            // from the modify form as the server returned it.
            html = Click(browser, html, "btnSubmit", Fields(nameField, name + " changed", "txtEmail", email));
            Assert.Contains(name + " changed", html);
            Assert.Contains(table + " updated successfully", html);
            // The second mail has the same subject and id but comes from the address on the form,
            // not the member's address.
            Mail.WaitFor("Subject: " + subject + " #" + id, "From: " + email);

            // A member of another utility (the code with "0" appended) submits the form carrying
            // this request's id. The page must say "not Updated", and the stored name and the
            // child row count must stay as they were.
            fields["txtRequestID"] = id.ToString();
            fields[nameField] = "Intruder";
            Assert.Contains(table + " not Updated", Add(Members.SignIn(utility + "0"), page, fields, steps));
            Assert.Equal(name + " changed", Db.Query("SELECT " + nameField + " FROM " + table + " WHERE RequestID = @p0", id).Rows[0][0]);
            if (childTable != null)
                Assert.Equal(children, Db.Query("SELECT * FROM " + childTable + " WHERE RequestID = @p0", id).Rows.Count);
        }

        /// <summary>
        /// Shared empty step list for forms that need no extra postbacks.
        /// </summary>
        private static readonly string[] NoSteps = new string[0];

        [Fact]
        public void ActiveNotificationIsAddedListedModifiedAndMailed()
        {
            // Each fact signs in under its own utility code, so rows and mails from different
            // facts don't mix.
            AddFindModify("7101", Forms + "ActiveNotificationForm.aspx", "ActiveNotification", "Active Notification Request", "txtAccountName",
                Fields("txtAccountNo", "1001-7"), NoSteps);
        }

        [Fact]
        public void InactiveNotificationIsAddedListedModifiedAndMailed()
        {
            AddFindModify("7102", Forms + "InactiveNotificationForm.aspx", "InactiveNotification", "Inactive Notification", "txtAccountName",
                Fields("txtAccountNo", "1002"), NoSteps);
        }

        [Fact]
        public void ChangeRequestIsAddedListedModifiedAndMailed()
        {
            AddFindModify("7103", "DaltaVia/ChangeRequestForm.aspx", "ChangeRequest", "Change Request", "txtAccountName",
                Fields("txtAccountNo", "1003", "chkAddressUpdate", "on", "txtNewAddress", "2 Elm St"), NoSteps);
        }

        [Fact]
        public void DeleteRequestIsAddedListedModifiedAndMailed()
        {
            AddFindModify("7104", "DaltaVia/DeleteRequestForm.aspx", "DeleteRequest", "Delete Request", "txtAccountName",
                Fields("txtAccountNo", "1004"), NoSteps);
        }

        [Fact]
        public void FutureChangeRequestIsAddedListedModifiedAndMailed()
        {
            AddFindModify("7105", Forms + "FutureChangeRequestForm.aspx", "FutureChangeRequest", "Future Change Request", "txtAccountName",
                Fields("txtAccountNo", "1005", "chkInactive", "on"), NoSteps);
        }

        [Fact]
        public void AdditionalZoneInfoIsAddedWithZonesListedModifiedAndMailed()
        {
            // Clicking "AddZoneButton" creates the second zone row, so txtZone1 exists when the
            // fields are posted again; that gives the expected two rows in
            // AdditionalZoneInfoZones.
            AddFindModify("7106", Forms + "AdditionalZoneInfoForm.aspx", "AdditionalZoneInfo", "Additional Zone Info Request", "txtAccountName",
                Fields("txtAccountNo", "1006", "txtZone0", "1", "txtZoneDescription0", "Front door", "chkAudible0", "on", "txtZone1", "2"),
                new[] { "AddZoneButton" }, "AdditionalZoneInfoZones", 2);
        }

        [Fact]
        public void StandardAutoClientIsAddedWithClientsListedForTheUtilityModifiedAndMailed()
        {
            // Option fields are posted by their value text. The two client names give the two
            // expected client rows once AddClientButton has added the second one.
            AddFindModify("7107", Forms + "ContentPagesMemberMedicalSecurityStandardAutoClientForm.aspx", "StandardAutoClient", "Standard Auto Client Request", "txtAccountName",
                Fields("txtAccountNo", "1007", "optCheckinTime", "9:00 AM", "optNextResponder", "Yes", "optCallTimes", "2", "chkPower", "on",
                    "txtName0", "Ann", "txtAddress0", "1 Oak St", "txtName1", "Bob"),
                new[] { "AddClientButton" }, "StandardAutoClientClient", 2);
        }

        [Fact]
        public void ResponderChangeIsAddedWithRespondersListedModifiedAndMailed()
        {
            // The expected two rows in ResponderChangeAdd match txtAddName0 and txtAddName1; the
            // removal name txtRemName0 is not counted in that table.
            AddFindModify("7108", Forms + "ResponderChangeForm.aspx", "ResponderChange", "Responder Change Request", "txtAccountName",
                Fields("txtAccountNo", "1008", "txtAddName0", "Ann", "chkAddKeys0", "on", "txtAddName1", "Bob", "txtRemName0", "Cy"),
                new[] { "AddAddButton" }, "ResponderChangeAdd", 2);
        }

        [Fact]
        public void MedicalNotificationIsAddedWithRespondersOnceConfirmedListedModifiedAndMailed()
        {
            // This form is keyed by txtName, not txtAccountName. The steps add a second responder
            // row and then tick chkLegal by postback.
            AddFindModify("7109", Forms + "MedicalNotificationForm.aspx", "MedicalNotification", "Medical Notification Request", "txtName",
                Fields("optUpdate", "New", "txt800inUnit", "800-555-0109", "txtAlarm", "1009", "txtPanelType", "Pendant", "txtReferred", "Co-op",
                    "txtElecMember", "Yes", "txtAddress1", "1 Main St", "txtCity", "Town", "txtCounty", "County", "txtZip", "12345",
                    "txtPremisePhone", "555-0109", "optAnimal", "No", "optEntry", "Key", "optMonitoring", "Medical", "txtMedLoc", "Kitchen",
                    "txtMedHist", "None", "txtRespName0", "Ann", "chkKeys0", "on", "txtRespName1", "Bob"),
                new[] { "AddResponderButton", "__chkLegal" }, "MedicalNotificationResponder", 2);
        }

        [Fact]
        public void SecurityNotificationIsAddedWithRespondersAndZonesListedModifiedAndMailed()
        {
            // Two responder rows are expected after one AddResponderButton click; zone 0 is posted
            // on the form's existing zone row.
            AddFindModify("7110", Forms + "SecurityNotificationForm.aspx", "SecurityNotification", "Security Notification Request", "txtName",
                Fields("optUpdate", "New", "txtAlarm", "1010", "txtPassword", "pw", "txtAddress1", "1 Main St", "txtCity", "Town", "txtZip", "12345",
                    "txtPremisePhone", "555-0110", "txtPanelPhone", "555-0111", "txtPanelMake", "Make", "txtPanelFormat", "CID",
                    "optLocType", "Residential", "optAutoTest", "Weekly", "optOpenClose", "No", "optSensor", "No",
                    "txtRespName0", "Ann", "txtRespName1", "Bob", "txtZone0", "1", "chkVerify0", "on"),
                new[] { "AddResponderButton" }, "SecurityNotificationResponder", 2);
        }

        [Fact]
        public void StandardEnvironmentalNotificationIsAddedWithZonesListedModifiedAndMailedUnderItsOwnName()
        {
            // The mail subject is this form's own name, checked like the others through
            // AddFindModify.
            AddFindModify("7111", Forms + "StandardEnvironmentalNotificationForm.aspx", "StandardEnvironmentalNotification",
                "Standard Environmental Notification Request", "txtAccountName",
                Fields("optUpdate", "New", "txtAccountNo", "1011", "txt800inUnit", "800-555-0111", "txtAddress1", "1 Main St", "txtCity", "Town",
                    "txtZip", "12345", "txtPremisePhone", "555-0111", "txtLocType", "Barn", "txtPanelType", "Panel", "txtPanelFormat", "CID",
                    "txtRespName0", "Ann", "txtZone0", "1", "txtZone1", "2"),
                new[] { "AddZoneButton" }, "StandardEnvironmentalNotificationZone", 2);
        }

        [Fact]
        public void ExitOpensTheFormsMenuLinkingTheElevenForms()
        {
            var browser = Members.SignIn("7112");
            // Clicks the Exit button on the delete request form; LastUrl must then be the forms
            // menu page.
            string html = Click(browser, browser.Get("DaltaVia/DeleteRequestForm.aspx"), "buttonExit");
            Assert.Contains("/DaltaVia/contentPages/Member/MedicalSecurityForms.aspx", browser.LastUrl);
            // Only links after the element with id="member" are counted, which leaves out any
            // earlier page navigation. If that id is missing, IndexOf gives -1 and Substring
            // throws.
            var links = Regex.Matches(html.Substring(html.IndexOf("id=\"member\"")), "<li><a href=\"/([^\"]+)\"");
            Assert.Equal(11, links.Count);
            foreach (Match link in links)
                Assert.Contains("buttonAddNew", browser.Get(link.Groups[1].Value));
        }

        [Fact]
        public void ARequestWithoutItsAccountNumberIsNotStoredAndStaysOnTheForm()
        {
            var browser = Members.SignIn("7113");
            string name = "Name " + Guid.NewGuid().ToString("N").Substring(0, 8);
            // Submits without txtAccountNo.
            string html = Add(browser, "DaltaVia/ChangeRequestForm.aspx", Fields("txtAccountName", name));
            // The form must come back with the typed name kept, show the required-field message
            // and store no row.
            Assert.Contains("value=\"" + name + "\"", html);
            Assert.Contains("Account # is required.", html);
            Assert.Equal(0, Db.Query("SELECT * FROM ChangeRequest WHERE txtAccountName = @p0", name).Rows.Count);
        }

        [Fact]
        public void DeletingAZoneRowOfARequestRemovesItOnSubmit()
        {
            var browser = Members.SignIn("7114");
            string name = "Name " + Guid.NewGuid().ToString("N").Substring(0, 8);
            // AddZoneButton creates zone row 1 before Submit, so the request is stored with zones
            // "1" and "2".
            string list = Add(browser, Forms + "AdditionalZoneInfoForm.aspx",
                Fields("txtAccountNo", "1014", "txtAccountName", name, "txtZone0", "1", "txtZone1", "2"), "AddZoneButton");
            // Opens the request through its Modify button and deletes a zone row; the page must
            // then lack txtZone1, so the last row was the one removed.
            string html = Click(browser, Click(browser, list, ModifyButton(list, name)), "DeleteZoneButton");
            Assert.DoesNotContain("txtZone1", html);
            Click(browser, html, "btnSubmit");
            // The join finds the zones through the unique account name. Exactly one zone must
            // remain after the resubmit, and it must be "1".
            var zones = Db.Query("SELECT z.txtZone FROM AdditionalZoneInfoZones z JOIN AdditionalZoneInfo r ON r.RequestID = z.RequestID WHERE r.txtAccountName = @p0", name);
            Assert.Equal("1", Assert.Single(zones.Rows.Cast<System.Data.DataRow>())["txtZone"]);
        }
    }
}
