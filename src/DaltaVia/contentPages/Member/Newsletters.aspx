<%@ Page Title="Newsletters" Language="C#" MasterPageFile="~/DaltaVia/Member.Master" AutoEventWireup="true" CodeBehind="Newsletters.aspx.cs" Inherits="DaltaVia.contentPages.Member.Newsletters" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentBody" runat="server">
    <asp:Repeater ID="Repeater1" runat="server" DataSourceID="MemberNewsletterSearchDataSource">
        <HeaderTemplate><ul></HeaderTemplate>
        <ItemTemplate><li><%# Eval("Published") %> <a href='<%# Eval("Link") %>'><%# Eval("Title") %></a></li></ItemTemplate>
        <FooterTemplate></ul></FooterTemplate>
    </asp:Repeater>
    <asp:SqlDataSource ID="MemberNewsletterSearchDataSource" runat="server" ConnectionString="<%$ ConnectionStrings:LanvoTixSQL %>"
        SelectCommand="SELECT NewsletterID, Title, Link, CONVERT(varchar, NewsDate, 101) AS Published FROM Newsletters WHERE Type = @Type ORDER BY NewsDate DESC">
        <SelectParameters><asp:Parameter Name="Type" Type="String" DefaultValue="Member" /></SelectParameters>
    </asp:SqlDataSource>
</asp:Content>
