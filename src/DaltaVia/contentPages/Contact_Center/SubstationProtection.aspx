<%@ Page Title="Substation Protection" Language="C#" MasterPageFile="~/DaltaVia/BootstrapMaster.Master" AutoEventWireup="true" CodeBehind="SubstationProtection.aspx.cs" Inherits="DaltaVia.contentPages.Contact_Center.SubstationProtection" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentBody" runat="server">
    <h1>Substation Protection</h1>
    <asp:Image ID="Image2" runat="server" ImageUrl="~/Images/ContactCenter/Substation.jpg" AlternateText="Substation" />
    <p>Cameras and intrusion alarms at your substations report to our operators, who call your crews and the authorities.</p>
    <p><asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="~/DaltaVia/contentPages/CentralStation/SecurityMonitoring.aspx">Security monitoring</asp:HyperLink> |
    <asp:HyperLink ID="HyperLink2" runat="server" NavigateUrl="~/DaltaVia/contentPages/Contact_Center/DispatchingServices.aspx">Dispatching</asp:HyperLink> |
    <asp:HyperLink ID="HyperLink3" runat="server" NavigateUrl="~/DaltaVia/contentPages/Contact.aspx">Contact us</asp:HyperLink></p>
</asp:Content>
