<%@ Page Title="Youth Development" Language="C#" MasterPageFile="~/LanvoTix.master" AutoEventWireup="true" CodeBehind="YouthDevelopment.aspx.cs" Inherits="contentPages_YouthDevelopment" %>
<asp:Content ID="Body" ContentPlaceHolderID="contBody" runat="server">
    <h1>Youth Development</h1>
    <p>Scholarships, school visits and summer jobs help young people in our communities get started.</p>
</asp:Content>
