<%@ Page Title="Management" Language="C#" MasterPageFile="~/LanvoTix.master" AutoEventWireup="true" CodeBehind="Management.aspx.cs" Inherits="contentPages_Management" %>
<asp:Content ID="Body" ContentPlaceHolderID="contBody" runat="server">
    <h1>Management</h1>
    <p>LANSARA's management team runs the contact center, the central station and member services day to day.</p>
</asp:Content>
