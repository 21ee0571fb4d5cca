<%@ Page Title="News" Language="C#" MasterPageFile="~/LanvoTix.master" AutoEventWireup="true" CodeBehind="News.aspx.cs" Inherits="contentPages_News" %>
<asp:Content ID="Body" ContentPlaceHolderID="contBody" runat="server">
    <h1>News</h1>
    <asp:SqlDataSource ID="NewsDataSource" runat="server" ConnectionString="<%$ ConnectionStrings:LanvoTixSQL %>"
        SelectCommand="SELECT n.NewsID, CONVERT(varchar, n.DateCreated, 101) AS DateCreated, n.HeadLine, d.DivisionID, d.DivisionNameFull FROM News n, Divisions d WHERE n.DivisionID = d.DivisionID AND n.MemberOnly = d.MemberOnly AND n.MemberOnly = @MemberOnly ORDER BY n.DateCreated DESC">
        <SelectParameters><asp:Parameter Name="MemberOnly" Type="Boolean" DefaultValue="false" /></SelectParameters>
    </asp:SqlDataSource>
    <asp:Repeater ID="Repeater1" runat="server" DataSourceID="NewsDataSource">
        <HeaderTemplate><ul></HeaderTemplate>
        <ItemTemplate>
            <li><%# Eval("DateCreated") %> <a href='<%# ResolveUrl("~/newsDetails.aspx?NewsID=" + Eval("NewsID")) %>'><%# Eval("HeadLine") %></a>
                (<a href='<%# ResolveUrl("~/NewsArchive.aspx?divID=" + Eval("DivisionID")) %>'><%# Eval("DivisionNameFull") %></a>)</li>
        </ItemTemplate>
        <FooterTemplate></ul></FooterTemplate>
    </asp:Repeater>
</asp:Content>
