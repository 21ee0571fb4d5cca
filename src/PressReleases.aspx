<%@ Page Title="Press Releases" Language="C#" MasterPageFile="~/LanvoTix.master" AutoEventWireup="true" CodeBehind="PressReleases.aspx.cs" Inherits="contentPages_PressReleases" %>
<asp:Content ID="Body" ContentPlaceHolderID="contBody" runat="server">
    <h1>Press Releases</h1>
    <p>News releases for the media are posted here as they are issued.</p>
</asp:Content>
