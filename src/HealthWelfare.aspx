<%@ Page Title="Health and Welfare" Language="C#" MasterPageFile="~/LanvoTix.master" AutoEventWireup="true" CodeBehind="HealthWelfare.aspx.cs" Inherits="contentPages_HealthWelfare" %>
<asp:Content ID="Body" ContentPlaceHolderID="contBody" runat="server">
    <h1>Health and Welfare</h1>
    <asp:Image ID="imgEMHELogo" runat="server" ImageUrl="~/Images/HealthLogo.png" AlternateText="Health program" />
    <p>LANSARA works with local clinics and food banks to support the health of its neighbors.</p>
</asp:Content>
