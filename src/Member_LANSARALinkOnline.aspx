<%@ Page Title="LANSARALink Online" Language="C#" MasterPageFile="~/DaltaVia/Member.Master" AutoEventWireup="true" CodeBehind="Member_LANSARALinkOnline.aspx.cs" Inherits="contentPages_Member_LANSARALinkOnline" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentBody" runat="server">
    <asp:Image ID="imgDNP" runat="server" ImageUrl="~/Images/LANSARALinkOnline.gif" AlternateText="LANSARALink Online" />
    <asp:Image ID="imgTab_End" runat="server" ImageUrl="~/Images/Tab_End.gif" AlternateText="" />
    <asp:Image ID="img1x1" runat="server" ImageUrl="~/Images/1x1.gif" AlternateText="" />
    <p>LANSARALink Online lets your staff enter and review disconnects for non-pay from any browser.</p>
    <p><asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="~/Member_LANSARALinkDNP.aspx">Open LANSARALink DNP</asp:HyperLink></p>
</asp:Content>
