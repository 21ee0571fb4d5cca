<%@ Page Title="Texting Error Report" Language="C#" MasterPageFile="~/DaltaVia/Member.Master" AutoEventWireup="true" CodeBehind="TextingErrorReport.aspx.cs" Inherits="DaltaVia.contentPages.Member.MemberReports.Reports.TextingErrorReport" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentBody" runat="server">
    <h2>Texting Error Report</h2>
    <p>Keyword <input name="keyWord" value="<%= HttpUtility.HtmlAttributeEncode(Request.QueryString["keyWord"]) %>" />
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
