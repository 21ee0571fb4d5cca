<%@ Page Title="Environmental Monitoring" Language="C#" MasterPageFile="~/DaltaVia/BootstrapMaster.Master" AutoEventWireup="true" CodeBehind="EnvironmentalMonitoring.aspx.cs" Inherits="DaltaVia.contentPages.CentralStation.EnvironmentalMonitoring" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentBody" runat="server">
    <h1>Environmental Monitoring</h1>
    <asp:Image ID="Image1" runat="server" ImageUrl="~/Images/CentralStation/Environmental1.jpg" AlternateText="Sensor" />
    <p>Temperature, water and power sensors report to our central station, which calls the people you name when a reading goes out of range.</p>
    <p><asp:HyperLink ID="Contact" runat="server" NavigateUrl="~/DaltaVia/contentPages/Contact.aspx">Contact us</asp:HyperLink> to learn more.</p>
</asp:Content>
