<%@ Page Title="Integration" Language="C#" MasterPageFile="~/DaltaVia/BootstrapMaster.Master" AutoEventWireup="true" CodeBehind="Integration.aspx.cs" Inherits="DaltaVia.contentPages.Contact_Center.Integration" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentBody" runat="server">
    <h1>Integration</h1>
    <asp:Image ID="Image4" runat="server" ImageUrl="~/Images/ContactCenter/Integration.jpg" AlternateText="Systems" />
    <p>Our systems connect to your billing and outage management systems so agents see what your staff sees.</p>
    <p><asp:HyperLink ID="HyperLink4" runat="server" NavigateUrl="~/DaltaVia/contentPages/Contact.aspx">Contact us</asp:HyperLink></p>
</asp:Content>
