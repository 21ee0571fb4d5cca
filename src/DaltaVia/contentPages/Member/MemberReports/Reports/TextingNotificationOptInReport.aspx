<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="TextingNotificationOptInReport.aspx.cs" Inherits="DaltaVia.contentPages.Member.MemberReports.Reports.TextingNotificationOptInReport" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Texting Opt-In Report</title>
</head>
<body>
    <form id="form1" runat="server">
        <h2>Texting Opt-In Report: <%= HttpUtility.HtmlEncode(Request["keyWord"]) %></h2>
        <asp:Repeater ID="Repeater1" runat="server" />
    </form>
</body>
</html>
