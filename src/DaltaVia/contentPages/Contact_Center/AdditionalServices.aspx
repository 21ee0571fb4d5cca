<%@ Page Title="Additional Services" Language="C#" MasterPageFile="~/DaltaVia/BootstrapMaster.Master" AutoEventWireup="true" CodeBehind="AdditionalServices.aspx.cs" Inherits="DaltaVia.contentPages.Contact_Center.AdditionalServices" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentBody" runat="server">
    <h1>Additional Services</h1>
    <asp:Image ID="Image1" runat="server" ImageUrl="~/Images/ContactCenter/Additional.jpg" AlternateText="Agent" />
    <p>Payment processing, outbound notification calls and overflow answering for busy days.</p>
    <p><asp:HyperLink ID="HyperLink2" runat="server" NavigateUrl="~/DaltaVia/contentPages/Contact.aspx">Contact us</asp:HyperLink></p>
</asp:Content>
