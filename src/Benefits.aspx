<%@ Page Title="Member Benefits" Language="C#" MasterPageFile="~/LanvoTix.master" AutoEventWireup="true" CodeBehind="Benefits.aspx.cs" Inherits="contentPages_Benefits" %>
<asp:Content ID="Body" ContentPlaceHolderID="contBody" runat="server">
    <h1>Member Benefits</h1>
    <p>Members share one contact center and one central station, staffed around the clock, at a cost no single utility could reach alone.</p>
</asp:Content>
