<%@ Page Title="Newsletter Archives" Language="C#" MasterPageFile="~/Newsletter.Master" AutoEventWireup="true" CodeBehind="NewsletterArchives.aspx.cs" Inherits="contentPages_NewsletterArchives" %>
<asp:Content ID="Body" ContentPlaceHolderID="contBody" runat="server">
    <h1>Newsletter Archives</h1>
    <asp:SqlDataSource ID="NewslettersDataSource" runat="server" ConnectionString="<%$ ConnectionStrings:LanvoTixSQL %>"
        SelectCommand="SELECT NewsletterID, Title, Link, CONVERT(varchar, NewsDate, 101) AS NewsDate FROM Newsletters WHERE Type = @Type ORDER BY Newsletters.NewsDate DESC">
        <SelectParameters><asp:Parameter Name="Type" Type="String" DefaultValue="LANSARALink" /></SelectParameters>
    </asp:SqlDataSource>
    <asp:Repeater ID="Repeater1" runat="server" DataSourceID="NewslettersDataSource">
        <HeaderTemplate><ul></HeaderTemplate>
        <ItemTemplate><li><%# Eval("NewsDate") %> <a href='<%# Eval("Link") %>'><%# Eval("Title") %></a></li></ItemTemplate>
        <FooterTemplate></ul></FooterTemplate>
    </asp:Repeater>
</asp:Content>
