<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="JoinService.aspx.cs" Inherits="contentPages_JoinService" %>
