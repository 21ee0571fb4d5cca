<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="fileUploadInfoPages.aspx.cs" Inherits="DaltaVia.contentPages.Member.PNSManagement.FileUploadInfoPages" %>
