<%@ Page Title="Testimonials" Language="C#" MasterPageFile="~/DaltaVia/BootstrapMaster.Master" AutoEventWireup="true" CodeBehind="Testimonials.aspx.cs" Inherits="DaltaVia.contentPages.About_LANSARA.Testimonials" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentBody" runat="server">
    <h1>Testimonials</h1>
    <blockquote>"Our members reach a live voice every time they call." - a member utility</blockquote>
    <blockquote>"Outage calls are answered and crews dispatched within minutes." - a member cooperative</blockquote>
</asp:Content>
