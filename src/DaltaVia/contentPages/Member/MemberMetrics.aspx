<%@ Page Title="Metrics" Language="C#" MasterPageFile="~/DaltaVia/Member.Master" AutoEventWireup="true" CodeBehind="MemberMetrics.aspx.cs" Inherits="DaltaVia.contentPages.Member.ContentPagesMemberMetrics" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentBody" runat="server">
    <asp:Image ID="imgMetrics" runat="server" ImageUrl="~/Images/Metrics.gif" AlternateText="Metrics" />
    <p>Your latest metric reports:</p>
    <asp:Repeater ID="MetricsRepeater" runat="server" DataSourceID="MetricsReportDataSource">
        <HeaderTemplate><ul></HeaderTemplate>
        <ItemTemplate><li><a href='<%# Eval("ReportStrongName") %>'><%# Eval("ReportMonth") %> <%# Eval("ReportYear") %> metrics report</a></li></ItemTemplate>
        <FooterTemplate></ul></FooterTemplate>
    </asp:Repeater>
    <asp:SqlDataSource ID="MetricsReportDataSource" runat="server" ConnectionString="<%$ ConnectionStrings:LanvoTixSQL %>" />
    <p><asp:HyperLink ID="HyperLink2" runat="server" NavigateUrl="~/DaltaVia/contentPages/Member/Reports.aspx">More reports</asp:HyperLink>
        <asp:Image ID="Image4" runat="server" ImageUrl="~/Images/reports.gif" AlternateText="Reports" /></p>
</asp:Content>
