<%@ Page Title="Member Newsletter" Language="C#" MasterPageFile="~/DaltaVia/Member.Master" AutoEventWireup="true" CodeBehind="MemberNewsletter.aspx.cs" Inherits="contentPages_MemberNewsletter" %>
