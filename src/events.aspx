<%@ Page Title="Events" Language="C#" MasterPageFile="~/LanvoTix.master" AutoEventWireup="true" CodeBehind="events.aspx.cs" Inherits="contentPages_events" %>
<asp:Content ID="Body" ContentPlaceHolderID="contBody" runat="server">
    <h1>Events</h1>
    <ul id="eventList"></ul>
</asp:Content>
<asp:Content ID="Scripts" ContentPlaceHolderID="PageScriptsContent" runat="server">
    <script type="text/javascript">
        var request = new XMLHttpRequest();
        request.open("POST", "<%= ResolveUrl("~/events.aspx/GetEvents") %>");
        request.setRequestHeader("Content-Type", "application/json; charset=utf-8");
        request.onload = function () {
            var list = document.getElementById("eventList");
            JSON.parse(request.responseText).d.forEach(function (ev) {
                var item = document.createElement("li");
                var link = document.createElement("a");
                link.href = "<%= ResolveUrl("~/EventDetails.aspx") %>?EventID=" + ev.EventID;
                link.textContent = ev.EventName;
                item.appendChild(link);
                item.appendChild(document.createTextNode(" " + ev.Start + (ev.IsFullDay ? " (all day)" : " - " + ev.End) + ", " + ev.Location));
                list.appendChild(item);
            });
        };
        request.send("{}");
    </script>
</asp:Content>
