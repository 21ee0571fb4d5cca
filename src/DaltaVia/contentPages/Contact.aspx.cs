/*
 * Handles the contact form. btnSend_Click joins the checked interest boxes into one phrase and
 * builds an HTML mail body from every field, HTML-encoding each value, then sends it through
 * Routines.SendEmail. The string that comes back is compared with "Success". That result picks the
 * alert text written by MessageBox and decides whether ClearForm empties the fields.
 * btnReset_Click clears the form unconditionally.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using DaltaVia.Classes;

namespace DaltaVia.contentPages
{
    public partial class ContentPagesContact : Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void btnSend_Click(object sender, EventArgs e)
        {
            // Entries are added in checkbox order, with " and " only after the first. Example:
            // Central Station and LANSARALink checked gives "Central Station and LANSARALink".
            var options = string.Empty;
            var hasOptions = false;

            if (chkCentralStation.Checked)
            {
                options += "Central Station";
                hasOptions = true;
            }

            if (chkContactCenter.Checked)
            {
                options += (hasOptions ? " and " : "") + "Contact Center";
                hasOptions = true;
            }

            if (chkLANSARALink.Checked)
            {
                options += (hasOptions ? " and " : "") + "LANSARALink";
                hasOptions = true;
            }

            // The body is HTML, so each user value is encoded, while the surrounding labels and
            // tags stay literal.
            var mailBody = string.Empty;
            mailBody += "Name: " + Server.HtmlEncode(txtName.Text) + @"<br/>";
            mailBody += "Company: " + Server.HtmlEncode(txtCompany.Text) + @"<br/>";
            mailBody += "Address1: " + Server.HtmlEncode(txtAddress1.Text) + @"<br/>";
            mailBody += "Address2: " + Server.HtmlEncode(txtAddress2.Text) + @"<br/>";
            mailBody += "City: " + Server.HtmlEncode(txtCity.Text) + @"<br/>";
            mailBody += "State: " + Server.HtmlEncode(dropdownState.SelectedValue) + @"<br/>";
            mailBody += "Zip: " + Server.HtmlEncode(txtZip.Text) + @"<br/>";
            mailBody += "Phone: " + Server.HtmlEncode(txtPhone.Text) + @"<br/>";
            mailBody += "Fax: " + Server.HtmlEncode(txtFax.Text) + @"<br/>";
            // The same encoded address serves as both the mailto target and the link text.
            mailBody += "Email: <a href='mailto:" + Server.HtmlEncode(txtEmail.Text) + @"'>" +
                        Server.HtmlEncode(txtEmail.Text) + @"</a><br/><br/>";

            // The interest line appears only when at least one box is checked.
            if (hasOptions)
                mailBody += "I would like more information on: " + Server.HtmlEncode(options) + @"<br/>";

            mailBody += "Comments: " + Server.HtmlEncode(txtComments.Text) + @"<br/>";

            //Send the email
            var response = Routines.SendEmail("info@company.example", "info@company.example", "Data received from Contact Us form",
                mailBody);
            // Only an exact "Success" counts. Any other response shows the retry message and
            // leaves the entered data in place.
            MessageBox(response == "Success"
                ? "Contact information submitted successfully"
                : "There was a problem submitting the contact information.  Please try again");

            //Reset the form once it is sent
            if (response == "Success")
                ClearForm();
        }

        protected void btnReset_Click(object sender, EventArgs e)
        {
            ClearForm();
        }

        /// <summary>
        /// Empties every input, unchecks all boxes, and puts focus back on the name box. Setting
        /// SelectedValue to empty relies on the state list having an item with an empty value.
        /// </summary>
        private void ClearForm()
        {
            txtAddress1.Text = string.Empty;
            txtAddress2.Text = string.Empty;
            txtCity.Text = string.Empty;
            txtCompany.Text = string.Empty;
            txtEmail.Text = string.Empty;
            txtFax.Text = string.Empty;
            txtName.Text = string.Empty;
            txtPhone.Text = string.Empty;
            dropdownState.SelectedValue = "";
            txtZip.Text = string.Empty;
            txtComments.Text = string.Empty;
            chkCentralStation.Checked = false;
            chkContactCenter.Checked = false;
            chkLANSARALink.Checked = false;
            txtName.Focus();
        }

        /// <summary>
        ///     Writes a Javascript alert block to the response.
        /// </summary>
        /// <param name="message">Message to post to Javascript Trigger box on a user's page</param>
        private void MessageBox(string message)
        {
            // Writes nothing for a null or empty message. The text goes inside a single-quoted
            // JavaScript string, so it must not contain a single quote.
            if (!string.IsNullOrEmpty(message))
            {
                Response.Write("<script type=\"text/javascript\" language=\"javascript\">");
                Response.Write("alert('" + message + "');");
                Response.Write("</script>");
            }
        }
    }
}
