<%@ Page Title="Dispatching Services" Language="C#" MasterPageFile="~/DaltaVia/BootstrapMaster.Master" AutoEventWireup="true" CodeBehind="DispatchingServices.aspx.cs" Inherits="DaltaVia.contentPages.Contact_Center.DispatchingServices" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentBody" runat="server">
    <h1>Dispatching Services</h1>
    <asp:Image ID="Image2" runat="server" ImageUrl="~/Images/ContactCenter/Dispatch.jpg" AlternateText="Dispatcher" />
    <p>Our dispatchers send your line crews to outages and hazards at any hour.</p>
    <p><asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="~/DaltaVia/contentPages/Contact_Center/InboundCallServices.aspx">Inbound call services</asp:HyperLink> |
    <asp:HyperLink ID="HyperLink2" runat="server" NavigateUrl="~/DaltaVia/contentPages/Contact.aspx">Contact us</asp:HyperLink></p>
</asp:Content>
