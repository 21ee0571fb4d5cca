<%@ Page Title="Support" Language="C#" MasterPageFile="~/LanvoTix.master" AutoEventWireup="true" CodeBehind="Support.aspx.cs" Inherits="contentPages_Support" %>
<asp:Content ID="Body" ContentPlaceHolderID="contBody" runat="server">
    <h1>Support</h1>
    <asp:Image ID="imgTab_End" runat="server" ImageUrl="~/Images/tab_end.gif" AlternateText="" />
    <p>Download the remote support tool when a support technician asks you to.</p>
    <asp:Button ID="btnRequest" runat="server" Text="Remote support request" OnClick="btnRequest_Click" CausesValidation="false" />
    <asp:Button ID="btnTeamViewer" runat="server" Text="TeamViewer" OnClick="btnTeamViewer_Click" CausesValidation="false" />
    <asp:Image ID="img1x1" runat="server" ImageUrl="~/Images/1x1.gif" AlternateText="" />
</asp:Content>
