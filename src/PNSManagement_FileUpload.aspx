<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PNSManagement_FileUpload.aspx.cs" Inherits="contentPages_Member_PNSManagement_FileUpload" %>
