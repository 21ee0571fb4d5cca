// Stand-in for the AjaxControlToolkit calendar extender: a click on the popup button puts the
// focus in the target text box (without posting back) and, when the box is empty, fills in
// today's date in the given Format.
using System;
using System.Web;
using System.Web.UI;

namespace AjaxControlToolkit
{
    public class CalendarExtender : Control
    {
        public string TargetControlID { get; set; }
        public string PopupButtonID { get; set; }
        public string Format { get; set; } = "d";

        protected override void Render(HtmlTextWriter writer)
        {
            var target = NamingContainer.FindControl(TargetControlID ?? string.Empty);
            if (target == null) return;
            var button = string.IsNullOrEmpty(PopupButtonID) ? target : NamingContainer.FindControl(PopupButtonID) ?? target;
            var today = HttpUtility.JavaScriptStringEncode(DateTime.Today.ToString(Format));
            writer.Write("<script type=\"text/javascript\">(function(){var t=document.getElementById('" + target.ClientID
                + "'),b=document.getElementById('" + button.ClientID + "');if(t&&b)b.onclick=function(){if(!t.value)t.value='"
                + today + "';t.focus();return false;};})();</script>");
        }
    }
}
