<%@ Page Language="C#" AutoEventWireup="true" Inherits="Preferences_SettingPrepaid" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>Product Prepaid Setting</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <h2 id="headerHTML" runat="server"></h2>
        <span id="lbLastUpdate" runat="server"></span>
        <p><a id="lbLinkAddDialog" runat="server" href="SettingPrepaid_Edit.aspx?Action=Add"></a></p>
        <asp:Label ID="lbErrorMessage" runat="server" ForeColor="Red" />
        <div id="resultHTML" runat="server"></div>
    </form>
</body>
</html>
