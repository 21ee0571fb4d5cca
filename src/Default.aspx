<%@ Page Title="LANSARA" Language="C#" MasterPageFile="~/LanvoTix2.master" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="_Default" %>
<asp:Content ID="Body" ContentPlaceHolderID="contBody" runat="server">
    <h1>Welcome to LANSARA</h1>
    <p>LANSARA answers calls, dispatches line crews and monitors alarms around the clock for its member cooperatives.</p>
    <p>
        <asp:HyperLink ID="ContactCenter" runat="server" NavigateUrl="~/DaltaVia/contentPages/Contact_Center/InboundCallServices.aspx">Contact Center</asp:HyperLink> |
        <asp:HyperLink ID="CentralStation" runat="server" NavigateUrl="~/DaltaVia/contentPages/CentralStation/MedicalMonitoring.aspx">Central Station</asp:HyperLink>
    </p>
    <asp:Image ID="imgPartner" runat="server" ImageUrl="~/Images/Partner.png" AlternateText="Partner" />
</asp:Content>
