<%@ WebService Language="C#" Class="Dorrarex.jalvotra.BLL.webform" %>
