<%@ Page Title="User Conference" Language="C#" MasterPageFile="~/DaltaVia/Member.Master" AutoEventWireup="true" CodeBehind="UserConference.aspx.cs" Inherits="contentPages_Member_UserConference" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentBody" runat="server">
    <asp:Image ID="imgMetrcisHOME" runat="server" ImageUrl="~/Images/UserConference.gif" AlternateText="User Conference" />
    <asp:Image ID="imgTab_End" runat="server" ImageUrl="~/Images/Tab_End.gif" AlternateText="" />
    <asp:Image ID="img1x1" runat="server" ImageUrl="~/Images/1x1.gif" AlternateText="" />
    <p>The annual user conference brings members together for training, product news and a look at the year ahead.</p>
    <asp:Image ID="Image2" runat="server" ImageUrl="~/Images/UserConference/Photo2.jpg" AlternateText="Conference photo" />
    <asp:Image ID="Image4" runat="server" ImageUrl="~/Images/UserConference/Photo4.jpg" AlternateText="Conference photo" />
    <asp:Image ID="Image6" runat="server" ImageUrl="~/Images/UserConference/Photo6.jpg" AlternateText="Conference photo" />
    <asp:Image ID="Image8" runat="server" ImageUrl="~/Images/UserConference/Photo8.jpg" AlternateText="Conference photo" />
    <asp:Image ID="Image10" runat="server" ImageUrl="~/Images/UserConference/Photo10.jpg" AlternateText="Conference photo" />
    <asp:Image ID="Image12" runat="server" ImageUrl="~/Images/UserConference/Photo12.jpg" AlternateText="Conference photo" />
    <asp:Image ID="Image14" runat="server" ImageUrl="~/Images/UserConference/Photo14.jpg" AlternateText="Conference photo" />
    <asp:Image ID="Image16" runat="server" ImageUrl="~/Images/UserConference/Photo16.jpg" AlternateText="Conference photo" />
    <asp:Image ID="Image18" runat="server" ImageUrl="~/Images/UserConference/Photo18.jpg" AlternateText="Conference photo" />
    <asp:Image ID="Image20" runat="server" ImageUrl="~/Images/UserConference/Photo20.jpg" AlternateText="Conference photo" />
    <asp:Image ID="Image22" runat="server" ImageUrl="~/Images/UserConference/Photo22.jpg" AlternateText="Conference photo" />
</asp:Content>
