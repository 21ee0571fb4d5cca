<%@ Page Title="Our Services" Language="C#" MasterPageFile="~/LanvoTix.master" AutoEventWireup="true" CodeBehind="Services.aspx.cs" Inherits="contentPages_Services" %>
<asp:Content ID="Body" ContentPlaceHolderID="contBody" runat="server">
    <h1>Our Services</h1>
    <asp:Image ID="LineWorker" runat="server" ImageUrl="~/Images/LineWorker.jpg" AlternateText="Line worker" />
    <p>Call handling, line crew dispatch, alarm monitoring and the LANSARALink member portal.</p>
</asp:Content>
