<%@ Page Title="Reports" Language="C#" MasterPageFile="~/DaltaVia/Member.Master" AutoEventWireup="true" CodeBehind="Reports.aspx.cs" Inherits="DaltaVia.contentPages.Member.Reports" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentBody" runat="server">
    <p>Choose a report:
        <asp:DropDownList ID="reportSelect" runat="server" onchange="openReport(this.value)">
            <asp:ListItem Value="" Text="-- Select a report --" />
            <asp:ListItem Value="DaltaVia/contentPages/Member/VDNCallReports.aspx" Text="Call reports" />
            <asp:ListItem Value="DaltaVia/contentPages/Member/MemberMetrics.aspx" Text="Metric reports" />
            <asp:ListItem Value="DaltaVia/contentPages/Member/MemberReports/Reports/TextingErrorReport.aspx" Text="Texting error report" />
            <asp:ListItem Value="DaltaVia/contentPages/Member/MemberReports/Reports/textingOutageSignups.aspx" Text="Texting outage signups" />
            <asp:ListItem Value="DaltaVia/contentPages/Member/PNSManagement/MemberReports/Reports/textingOutgoingReport.aspx" Text="Texting outgoing messages" />
        </asp:DropDownList>
    </p>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="PageScriptsContent" runat="server">
    <script type="text/javascript">
        function openReport(page) { if (page) location.href = '<%= ResolveUrl("~/") %>' + page; }
    </script>
</asp:Content>
