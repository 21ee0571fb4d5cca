<%@ Page Title="Bootstrap Layout" Language="C#" MasterPageFile="~/DaltaVia/BootstrapMaster.Master" AutoEventWireup="true" CodeBehind="BootstrapTest.aspx.cs" Inherits="DaltaVia.BootstrapTest" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentBody" runat="server">
    <h1>Bootstrap Layout</h1>
    <p>This page shows the layout of the DaltaVia pages.</p>
</asp:Content>
