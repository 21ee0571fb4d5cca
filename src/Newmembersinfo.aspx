<%@ Page Title="New Member Information" Language="C#" MasterPageFile="~/LanvoTix.master" AutoEventWireup="true" CodeBehind="Newmembersinfo.aspx.cs" Inherits="contentPages_newmembersinfo" %>
<asp:Content ID="Body" ContentPlaceHolderID="contBody" runat="server">
    <h1>New Member Information</h1>
    <p>New members receive a start-up guide, training for their staff and a contact in member services.</p>
</asp:Content>
