<%@ Page Title="Communications" Language="C#" MasterPageFile="~/DaltaVia/Member.Master" AutoEventWireup="true" CodeBehind="Communications.aspx.cs" Inherits="DaltaVia.contentPages.Member.MemberCommunications" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentBody" runat="server">
    <h2>Messages</h2>
    <asp:Repeater ID="MessagesRepeater" runat="server" />
    <h2>Outages</h2>
    <asp:Repeater ID="OutagesRepeater" runat="server" />
</asp:Content>
