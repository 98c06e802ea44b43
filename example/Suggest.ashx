<%@ WebHandler Language="C#" Class="Suggest" %>
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.Script.Serialization;
using ClassLibrary1;

// The service that Default.aspx's StyledAutoSuggest calls as Suggest.ashx/Find?input=<text>:
// the fruits whose name starts with the text, as {"results":[{"id":…,"value":…,"info":…}]}.
public class Suggest : IHttpHandler
{
    static DataTable Fruits()
    {
        DataTable fruits = new DataTable();
        fruits.Columns.Add("Id", typeof(int));
        fruits.Columns.Add("Name", typeof(string));
        fruits.Columns.Add("Colour", typeof(string));
        fruits.Rows.Add(1, "Apple", "red");
        fruits.Rows.Add(2, "Apricot", "orange");
        fruits.Rows.Add(3, "Banana", "yellow");
        fruits.Rows.Add(4, "Papaya", "orange");
        fruits.Rows.Add(5, "Passion fruit", "purple");
        fruits.Rows.Add(6, "Peach", "pink");
        fruits.Rows.Add(7, "Pear", "green");
        return fruits;
    }

    public void ProcessRequest(HttpContext context)
    {
        string input = FormatUtil.getString(context.Request.QueryString["input"]);
        List<object> results = new List<object>();

        foreach (DataRow row in CommonUtil.getSortedDataTableByName(Fruits(), "Name", "ASC").Rows)
        {
            string name = FormatUtil.getString(row["Name"]);
            if (input != "" && name.StartsWith(input, StringComparison.OrdinalIgnoreCase))
                results.Add(new { id = FormatUtil.getString(row["Id"]), value = name, info = row["Colour"] });
        }

        context.Response.ContentType = "application/json";
        context.Response.Write(new JavaScriptSerializer().Serialize(new { results = results }));
    }

    public bool IsReusable
    {
        get { return true; }
    }
}
