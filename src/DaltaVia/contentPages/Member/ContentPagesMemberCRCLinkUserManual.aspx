<%@ Page Title="CRCLink User Manual" Language="C#" MasterPageFile="~/DaltaVia/Member.Master" AutoEventWireup="true" CodeBehind="ContentPagesMemberCRCLinkUserManual.aspx.cs" Inherits="DaltaVia.contentPages.Member.ContentPagesMemberCRCLinkUserManual" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentBody" runat="server">
    <h2>CRCLink User Manual</h2>
    <p>CRCLink connects your utility's systems with our call center. The manual covers:</p>
    <ul>
        <li>Signing in to the member portal and switching utilities</li>
        <li>Entering and deleting disconnects for non-pay</li>
        <li>Running call reports and metric reports</li>
        <li>Sending text messages and uploading phone lists</li>
    </ul>
    <p><a href="https://portal.example/uploads/Manuals/CRCLinkUserManual.pdf">Download the full manual (PDF)</a></p>
</asp:Content>
