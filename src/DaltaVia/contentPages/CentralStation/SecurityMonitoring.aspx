<%@ Page Title="Security Monitoring" Language="C#" MasterPageFile="~/DaltaVia/BootstrapMaster.Master" AutoEventWireup="true" CodeBehind="SecurityMonitoring.aspx.cs" Inherits="DaltaVia.contentPages.CentralStation.SecurityMonitoring" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentBody" runat="server">
    <h1>Security Monitoring</h1>
    <asp:Image ID="Image1" runat="server" ImageUrl="~/Images/CentralStation/Security1.jpg" AlternateText="Keypad" />
    <p>Burglary and fire alarms are answered by trained operators who notify responders and the authorities.</p>
    <asp:Image ID="Image4" runat="server" ImageUrl="~/Images/CentralStation/Security4.jpg" AlternateText="Operator" />
    <p><asp:HyperLink ID="Contact" runat="server" NavigateUrl="~/DaltaVia/contentPages/Contact.aspx">Contact us</asp:HyperLink> to learn more.</p>
</asp:Content>
