<%@ Page Language="C#" %>
<%@ Register Assembly="ClassLibrary1" Namespace="ClassLibrary1" TagPrefix="cl" %>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e)
    {
        if (IsPostBack)
            Chosen.Text = "SelectedValue: " + Fruit.SelectedValue;
    }
</script>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>StyledAutoSuggest example</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <cl:StyledAutoSuggest ID="Fruit" runat="server" ServicePath="Suggest.ashx" ServiceMethod="Find"
            LabelTitle="Fruit" TextBoxSize="40" />
        <cl:StyledAutoSuggest ID="OtherFruit" runat="server" ServicePath="Suggest.ashx" ServiceMethod="Find"
            LabelTitle="Other fruit" />
        <input type="submit" value="Choose" />
        <p><asp:Label ID="Chosen" runat="server" /></p>
    </form>
</body>
</html>
