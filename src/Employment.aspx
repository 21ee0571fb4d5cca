<%@ Page Title="Employment" Language="C#" MasterPageFile="~/LanvoTix.master" AutoEventWireup="true" CodeBehind="Employment.aspx.cs" Inherits="contentPages_Employment" %>
<asp:Content ID="Body" ContentPlaceHolderID="contBody" runat="server">
    <h1>Employment</h1>
    <asp:Image ID="PaycomLogo" runat="server" ImageUrl="~/Images/PaycomLogo.png" AlternateText="Apply online" />
    <asp:Panel ID="NoJobPanel" runat="server">
        <p>There are no openings at this time. Please check back soon.</p>
    </asp:Panel>
    <asp:Panel ID="JobPanel" runat="server">
        <asp:Panel ID="AllLocationsPanel" runat="server">
            <asp:DataList ID="AllLocationsDataList" runat="server" DataSourceID="AllLocationsListSource">
                <HeaderTemplate><h3>All Locations</h3></HeaderTemplate>
                <ItemTemplate><a href='<%# Eval("Link") %>'><%# Eval("Title") %></a> - <%# Eval("Location") %>, posted <%# Eval("Date", "{0:MM/dd/yyyy}") %><br /><%# Eval("Info") %></ItemTemplate>
            </asp:DataList>
        </asp:Panel>
        <asp:Panel ID="AustinPanel" runat="server">
            <asp:DataList ID="AustinDataList" runat="server" DataSourceID="AustinListSource">
                <HeaderTemplate><h3>Austin</h3></HeaderTemplate>
                <ItemTemplate><a href='<%# Eval("Link") %>'><%# Eval("Title") %></a> - <%# Eval("Location") %>, posted <%# Eval("Date", "{0:MM/dd/yyyy}") %><br /><%# Eval("Info") %></ItemTemplate>
            </asp:DataList>
        </asp:Panel>
        <asp:Panel ID="DunlapPanel" runat="server">
            <asp:DataList ID="DunlapDataList" runat="server" DataSourceID="DunlapListSource">
                <HeaderTemplate><h3>Dunlap</h3></HeaderTemplate>
                <ItemTemplate><a href='<%# Eval("Link") %>'><%# Eval("Title") %></a> - <%# Eval("Location") %>, posted <%# Eval("Date", "{0:MM/dd/yyyy}") %><br /><%# Eval("Info") %></ItemTemplate>
            </asp:DataList>
        </asp:Panel>
        <asp:Panel ID="AbilenePanel" runat="server">
            <asp:DataList ID="AbileneDataList" runat="server" DataSourceID="AbileneListSource">
                <HeaderTemplate><h3>Abilene</h3></HeaderTemplate>
                <ItemTemplate><a href='<%# Eval("Link") %>'><%# Eval("Title") %></a> - <%# Eval("Location") %>, posted <%# Eval("Date", "{0:MM/dd/yyyy}") %><br /><%# Eval("Info") %></ItemTemplate>
            </asp:DataList>
        </asp:Panel>
        <asp:Panel ID="NoLocationPanel" runat="server">
            <asp:DataList ID="NoLocationDataList" runat="server" DataSourceID="NoLocationListSource">
                <HeaderTemplate><h3>Always Accepting Applications</h3></HeaderTemplate>
                <ItemTemplate><a href='<%# Eval("Link") %>'><%# Eval("Title") %></a> - <%# Eval("Location") %>, posted <%# Eval("Date", "{0:MM/dd/yyyy}") %><br /><%# Eval("Info") %></ItemTemplate>
            </asp:DataList>
        </asp:Panel>
    </asp:Panel>
    <asp:SqlDataSource ID="AustinListSource" runat="server" ConnectionString="<%$ ConnectionStrings:LanvoTixSQL %>" />
    <asp:SqlDataSource ID="DunlapListSource" runat="server" ConnectionString="<%$ ConnectionStrings:LanvoTixSQL %>" />
    <asp:SqlDataSource ID="AbileneListSource" runat="server" ConnectionString="<%$ ConnectionStrings:LanvoTixSQL %>" />
    <asp:SqlDataSource ID="NoLocationListSource" runat="server" ConnectionString="<%$ ConnectionStrings:LanvoTixSQL %>" />
    <asp:SqlDataSource ID="AllLocationsListSource" runat="server" ConnectionString="<%$ ConnectionStrings:LanvoTixSQL %>" />
</asp:Content>
