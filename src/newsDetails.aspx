<%@ Page Title="News" Language="C#" MasterPageFile="~/LanvoTix.master" AutoEventWireup="true" CodeBehind="newsDetails.aspx.cs" Inherits="contentPages_newsDetails" %>
<asp:Content ID="Body" ContentPlaceHolderID="contBody" runat="server">
    <asp:SqlDataSource ID="NewsDataSource" runat="server" ConnectionString="<%$ ConnectionStrings:LanvoTixSQL %>" />
    <asp:Repeater ID="Repeater1" runat="server" DataSourceID="NewsDataSource">
        <ItemTemplate>
            <h1><%# Eval("HeadLine") %></h1>
            <p><%# Eval("DateCreated") %> - <a href='<%# ResolveUrl("~/NewsArchive.aspx?divID=" + Eval("DivisionID")) %>'><%# Eval("DivisionNameFull") %></a></p>
            <asp:Image runat="server" ImageUrl='<%# Eval("Image1") %>' Visible='<%# SetVisible(Eval("Image1").ToString()) %>' AlternateText="" />
            <p><%# Eval("Story") %></p>
        </ItemTemplate>
    </asp:Repeater>
</asp:Content>
