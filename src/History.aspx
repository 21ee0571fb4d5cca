<%@ Page Title="Our History" Language="C#" MasterPageFile="~/LanvoTix.master" AutoEventWireup="true" CodeBehind="History.aspx.cs" Inherits="contentPages_History" %>
<asp:Content ID="Body" ContentPlaceHolderID="contBody" runat="server">
    <h1>Our History</h1>
    <asp:Image ID="Image1" runat="server" ImageUrl="~/Images/History.jpg" AlternateText="Our first office" />
    <p>A handful of utilities founded LANSARA to share an after-hours answering service. It has grown into a full contact center and central station.</p>
</asp:Content>
