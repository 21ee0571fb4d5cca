<%@ Page Title="Copper" Language="C#" MasterPageFile="~/LanvoTix.master" AutoEventWireup="true" CodeBehind="Copper.aspx.cs" Inherits="contentPages_Copper" %>
<asp:Content ID="Body" ContentPlaceHolderID="contBody" runat="server">
    <h1>Copper</h1>
    <p>Copper theft from substations puts lives at risk. Report anyone tampering with electrical equipment to your utility at once.</p>
</asp:Content>
