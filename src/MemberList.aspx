<%@ Page Title="Member Contacts" Language="C#" MasterPageFile="~/DaltaVia/Member.Master" AutoEventWireup="true" CodeBehind="MemberList.aspx.cs" Inherits="contentPages_MemberList" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentBody" runat="server">
    <asp:Image ID="img1" runat="server" ImageUrl="~/Images/MemberList.gif" AlternateText="Member Contacts" />
    <asp:Repeater ID="Repeater1" runat="server" />
</asp:Content>
