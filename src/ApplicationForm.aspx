<%@ Page Title="Online Application" Language="C#" MasterPageFile="~/LanvoTix.master" AutoEventWireup="true" CodeBehind="ApplicationForm.aspx.cs" Inherits="contentPages_ApplicationForm" %>
<asp:Content ID="Body" ContentPlaceHolderID="contBody" runat="server">
    <h1>Online Application</h1>
    <p>Apply online for an opening at LANSARA.</p>
    <asp:ImageButton ID="btnApplyNow" runat="server" ImageUrl="~/Images/ApplyNow.png" AlternateText="Apply now" PostBackUrl="~/Employment.aspx" />
    <p><asp:HyperLink ID="HyperLink3" runat="server" NavigateUrl="~/Employment.aspx">See the current openings</asp:HyperLink></p>
</asp:Content>
