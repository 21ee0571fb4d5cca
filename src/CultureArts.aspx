<%@ Page Title="Culture and Arts" Language="C#" MasterPageFile="~/LanvoTix.master" AutoEventWireup="true" CodeBehind="CultureArts.aspx.cs" Inherits="contentPages_CultureArts" %>
<asp:Content ID="Body" ContentPlaceHolderID="contBody" runat="server">
    <h1>Culture and Arts</h1>
    <asp:Image ID="imgMatchBox" runat="server" ImageUrl="~/Images/MatchBox.jpg" AlternateText="Community theater" />
    <p>LANSARA supports local theater, music and art programs in the communities where its employees live.</p>
</asp:Content>
