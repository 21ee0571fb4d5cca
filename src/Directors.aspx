<%@ Page Title="Board of Directors" Language="C#" MasterPageFile="~/LanvoTix.master" AutoEventWireup="true" CodeBehind="Directors.aspx.cs" Inherits="contentPages_Directors" %>
<asp:Content ID="Body" ContentPlaceHolderID="contBody" runat="server">
    <h1>Board of Directors</h1>
    <p>LANSARA is governed by a board of directors elected from its member utilities.</p>
</asp:Content>
