<%@ Page Title="Texting Outgoing Report" Language="C#" MasterPageFile="~/DaltaVia/Member.Master" AutoEventWireup="true" CodeBehind="textingOutgoingReport.aspx.cs" Inherits="DaltaVia.contentPages.Member.PNSManagement.MemberReports.Reports.TextingOutgoingReport" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentBody" runat="server">
    <h2>Texting Outgoing Report</h2>
    <p>
        From <input type="datetime-local" onchange="document.getElementById('<%= starttime.ClientID %>').value = this.value.replace('T', ' ')" />
        To <input type="datetime-local" onchange="document.getElementById('<%= endtime.ClientID %>').value = this.value.replace('T', ' ')" />
        <asp:HiddenField ID="starttime" runat="server" />
        <asp:HiddenField ID="endtime" runat="server" />
        <asp:Button ID="RunRpt" runat="server" Text="Run Report" OnClick="RunRptClick" /></p>
    <asp:UpdatePanel ID="reports" runat="server">
        <ContentTemplate>
            <asp:Repeater ID="ReportRepeater" runat="server" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
