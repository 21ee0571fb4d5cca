<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LANSARALinkNewsletter.aspx.cs" Inherits="contentPages_LANSARALinkNewsletter" %>
