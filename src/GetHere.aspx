<%@ Page Title="Getting Here" Language="C#" MasterPageFile="~/LanvoTix.master" AutoEventWireup="true" CodeBehind="GetHere.aspx.cs" Inherits="contentPages_GetHere" %>
<asp:Content ID="Body" ContentPlaceHolderID="contBody" runat="server">
    <h1>Getting Here</h1>
    <asp:Image ID="imgTN260" runat="server" ImageUrl="~/Images/Map.png" AlternateText="Map" />
    <p>Our offices are at 100 Main St, Springfield. Visitors park in front of the main building.</p>
</asp:Content>
