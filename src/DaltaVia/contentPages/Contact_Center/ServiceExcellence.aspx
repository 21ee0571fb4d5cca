<%@ Page Title="Service Excellence" Language="C#" MasterPageFile="~/DaltaVia/BootstrapMaster.Master" AutoEventWireup="true" CodeBehind="ServiceExcellence.aspx.cs" Inherits="DaltaVia.contentPages.Contact_Center.ServiceExcellence" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentBody" runat="server">
    <h1>Service Excellence</h1>
    <asp:Image ID="Image2" runat="server" ImageUrl="~/Images/ContactCenter/Excellence.jpg" AlternateText="Award" />
    <p>Surveys, call reviews and coaching keep every call to the standard your members expect.</p>
    <p><asp:HyperLink ID="HyperLink2" runat="server" NavigateUrl="~/DaltaVia/contentPages/Contact.aspx">Contact us</asp:HyperLink></p>
</asp:Content>
