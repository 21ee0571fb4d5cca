<%@ Page Title="Texting Outage Signups" Language="C#" MasterPageFile="~/DaltaVia/Member.Master" AutoEventWireup="true" CodeBehind="textingOutageSignups.aspx.cs" Inherits="DaltaVia.contentPages.Member.MemberReports.Reports.TextingOutageSignupsReport" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentBody" runat="server">
    <h2>Texting Outage Signups</h2>
    <p><asp:Button ID="RunRpt" runat="server" Text="Run Report" OnClick="RunRptClick" /></p>
    <p>Problem codes: O - a phone has not opted in.</p>
    <asp:UpdatePanel ID="reports" runat="server">
        <ContentTemplate>
            <asp:Label ID="ReportError" runat="server" Visible="false" />
            <asp:Repeater ID="ReportRepeater" runat="server" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
