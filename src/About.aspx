<%@ Page Title="About LANSARA" Language="C#" MasterPageFile="~/LanvoTix.master" AutoEventWireup="true" CodeBehind="About.aspx.cs" Inherits="contentPages_About" %>
<asp:Content ID="Body" ContentPlaceHolderID="contBody" runat="server">
    <h1>About LANSARA</h1>
    <asp:Image ID="Image2" runat="server" ImageUrl="~/Images/About.jpg" AlternateText="LANSARA" />
    <p>LANSARA is a cooperative owned by the utilities it serves. It answers their members' calls, dispatches their crews and monitors alarms day and night.</p>
</asp:Content>
