<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Member_LANSARALinkDNPExport.aspx.cs" Inherits="contentPages_Member_LANSARALinkDNPExport" %>
