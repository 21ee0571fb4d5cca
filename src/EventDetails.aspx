<%@ Page Title="Event" Language="C#" MasterPageFile="~/LanvoTix.master" AutoEventWireup="true" CodeBehind="EventDetails.aspx.cs" Inherits="contentPages_EventDetails" %>
<asp:Content ID="Body" ContentPlaceHolderID="contBody" runat="server">
    <asp:SqlDataSource ID="EventDataSource" runat="server" ConnectionString="<%$ ConnectionStrings:LanvoTixSQL %>" SelectCommand="SELECT e.EventDescription," />
    <asp:Repeater ID="Repeater1" runat="server" DataSourceID="EventDataSource">
        <ItemTemplate>
            <h1><%# Eval("EventName") %></h1>
            <p><%# Eval("EventTypeName") %>: <%# Eval("EventStartDate") %> - <%# Eval("EventEndDate") %>, <%# Eval("EventLocation") %></p>
            <p><%# Eval("EventDescription") %></p>
            <p><a href='<%# Eval("EventLink") %>'><%# Eval("EventLinkText") %></a></p>
        </ItemTemplate>
    </asp:Repeater>
    <asp:HyperLink runat="server" NavigateUrl="~/events.aspx">All events</asp:HyperLink>
</asp:Content>
