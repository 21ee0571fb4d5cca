<%@ Page Title="Join LANSARA" Language="C#" MasterPageFile="~/LanvoTix.master" AutoEventWireup="true" CodeBehind="Join.aspx.cs" Inherits="contentPages_Join" %>
<asp:Content ID="Body" ContentPlaceHolderID="contBody" runat="server">
    <h1>Join LANSARA</h1>
    <p>Any utility may join LANSARA. Contact us to learn what membership includes and how to begin.</p>
</asp:Content>
