<%@ Page Title="Medical Monitoring" Language="C#" MasterPageFile="~/DaltaVia/BootstrapMaster.Master" AutoEventWireup="true" CodeBehind="MedicalMonitoring.aspx.cs" Inherits="DaltaVia.contentPages.CentralStation.MedicalMonitoring" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentBody" runat="server">
    <h1>Medical Monitoring</h1>
    <asp:Image ID="Image1" runat="server" ImageUrl="~/Images/CentralStation/Medical1.jpg" AlternateText="Medical monitoring" />
    <p>Our central station monitors medical alarm systems around the clock and answers every alarm with a trained operator.</p>
    <asp:Image ID="Image2" runat="server" ImageUrl="~/Images/CentralStation/Medical2.jpg" AlternateText="Operator" />
    <asp:Image ID="Image3" runat="server" ImageUrl="~/Images/CentralStation/Medical3.jpg" AlternateText="Pendant" />
    <asp:Image ID="Image4" runat="server" ImageUrl="~/Images/CentralStation/Medical4.jpg" AlternateText="Caregiver" />
    <p><asp:HyperLink ID="Contact" runat="server" NavigateUrl="~/DaltaVia/contentPages/Contact.aspx">Contact us</asp:HyperLink> to learn more.</p>
</asp:Content>
