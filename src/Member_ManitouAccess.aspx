<%@ Page Title="Manitou Access" Language="C#" MasterPageFile="~/DaltaVia/Member.Master" AutoEventWireup="true" CodeBehind="Member_ManitouAccess.aspx.cs" Inherits="contentPages_Member_ManitouAccess" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentBody" runat="server">
    <asp:Image ID="imgmMonitou" runat="server" ImageUrl="~/Images/mManitou.gif" AlternateText="Manitou Access" />
    <asp:Image ID="imgTab_End" runat="server" ImageUrl="~/Images/Tab_End.gif" AlternateText="" />
    <asp:Image ID="img1x1" runat="server" ImageUrl="~/Images/1x1.gif" AlternateText="" />
    <p>Open the Manitou terminal through the remote desktop web access.</p>
    <asp:Image ID="imgterminal_screen" runat="server" ImageUrl="~/Images/terminal_screen.jpg" AlternateText="Terminal screen" />
    <p><asp:Button ID="Button1" runat="server" Text="Access Manitou" OnClick="GoToTerminal" /></p>
</asp:Content>
