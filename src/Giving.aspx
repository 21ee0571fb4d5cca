<%@ Page Title="Community Giving" Language="C#" MasterPageFile="~/LanvoTix.master" AutoEventWireup="true" CodeBehind="Giving.aspx.cs" Inherits="contentPages_Giving" %>
<asp:Content ID="Body" ContentPlaceHolderID="contBody" runat="server">
    <h1>Community Giving</h1>
    <p>Each year our employees give their time and money to charities close to home.</p>
</asp:Content>
