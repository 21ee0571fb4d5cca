<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="NewsFeed.aspx.cs" Inherits="contentPages_NewsFeed" %>
