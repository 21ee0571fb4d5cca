<%@ Page Title="Inbound Call Services" Language="C#" MasterPageFile="~/DaltaVia/BootstrapMaster.Master" AutoEventWireup="true" CodeBehind="InboundCallServices.aspx.cs" Inherits="DaltaVia.contentPages.Contact_Center.InboundCallServices" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentBody" runat="server">
    <h1>Inbound Call Services</h1>
    <asp:Image ID="Image2" runat="server" ImageUrl="~/Images/ContactCenter/Inbound.jpg" AlternateText="Agent" />
    <p>Trained agents answer your members' billing, service and outage calls in your utility's name.</p>
    <p><asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="~/DaltaVia/contentPages/Contact_Center/DispatchingServices.aspx">Dispatching services</asp:HyperLink> |
    <asp:HyperLink ID="HyperLink3" runat="server" NavigateUrl="~/DaltaVia/contentPages/Contact.aspx">Contact us</asp:HyperLink></p>
</asp:Content>
