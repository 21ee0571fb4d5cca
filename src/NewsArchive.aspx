<%@ Page Title="News Archive" Language="C#" MasterPageFile="~/LanvoTix.master" AutoEventWireup="true" CodeBehind="NewsArchive.aspx.cs" Inherits="contentPages_NewsArchive" %>
<asp:Content ID="Body" ContentPlaceHolderID="contBody" runat="server">
    <h1><asp:Label ID="DivisionNameFull" runat="server" /></h1>
    <asp:Repeater ID="RepMonthsYears" runat="server" OnItemDataBound="showArticles">
        <ItemTemplate>
            <h3><%# Eval("Months") %> <%# Eval("Years") %></h3>
            <asp:Repeater ID="RepArticles" runat="server">
                <HeaderTemplate><ul></HeaderTemplate>
                <ItemTemplate><li><%# Eval("DateCreated", "{0:MM/dd/yyyy}") %> <a href='<%# ResolveUrl("~/newsDetails.aspx?NewsID=" + Eval("NewsID")) %>'><%# Eval("HeadLine") %></a> (<%# Eval("DivisionNameShort") %>)</li></ItemTemplate>
                <FooterTemplate></ul></FooterTemplate>
            </asp:Repeater>
        </ItemTemplate>
    </asp:Repeater>
</asp:Content>
