/*
 * Defines columns whose values come from a lookup list, along with the two data sources for that
 * list. A local source copies the items of a SelectList once at construction and takes its value
 * and text field names. An Ajax source names a read action and controller, defaults to the Id and
 * Name fields, and copies route values from an object into an ExpandoObject. GridDataSource
 * carries no members, so every setting lives in the two subclasses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Mvc.Rendering;
using System.Dynamic;
using System.Security.Claims;
using Pelbefen.Web.Console.Models.Settings;
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Newtonsoft.Json.Linq;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.ApiClient;

namespace Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

public class GridForeignColumn : GridDataColumn
{
    public string DataValueField { get; set; }
    public string DataTextField { get; set; }
    public string DataColorField { get; set; }

    public GridDataSource DataSource { get; set; }

    /// <summary>
    /// avalaibleValues must not be null, because its Items are read immediately.
    /// </summary>
    public GridForeignColumn(string name, SelectList avalaibleValues) : base(name)
    {
        DataSource = new LocalGridDataSource(avalaibleValues.Items.Cast<object>());
        DataValueField = avalaibleValues.DataValueField;
        DataTextField = avalaibleValues.DataTextField;
    }

    public GridForeignColumn(string name, string action, string controller, string dataValueField = "Id", string dataTextField = "Name", object routeData = null) : base(name)
    {
        DataSource = new AjaxGridDataSource(action, controller, routeData, "");
        DataValueField = dataValueField;
        DataTextField = dataTextField;
    }

    /// <summary>
    /// Returns GridForeignColumn, so call it before any GridDataColumn setter in a chain; those
    /// setters return the base type, which lacks this method.
    /// </summary>
    public GridForeignColumn SetColorField(string field)
    {
        DataColorField = field;

        return this;
    }
}

public class AjaxGridDataSource : GridDataSource
{
    /// <summary>
    /// Each public property of routeData becomes a dynamic member, so new { id = 5 } gives
    /// RouteData.id == 5; a null routeData leaves RouteData empty.
    /// </summary>
    public AjaxGridDataSource(string readAction, string readController, object routeData = null, string readData = "")
    {
        ReadAction = readAction;
        ReadController = readController;
        RouteData = new ExpandoObject();
        ReadData = readData;

        if (routeData != null)
        {
            var dict = routeData
                .GetType()
                .GetProperties()
                .ToDictionary(k => k.Name, v => v.GetValue(routeData));

            foreach (var (key, value) in dict)
                RouteData.TryAdd(key, value);
        }
    }

    public string ReadAction { get; set; }
    public string ReadController { get; set; }
    public string ReadData { get; set; }
    public ExpandoObject RouteData { get; set; }
}

public abstract class GridDataSource
{

}

public class LocalGridDataSource : GridDataSource
{
    /// <summary>
    /// ToList takes a snapshot, so later changes to the source sequence are not seen, and a null
    /// sequence throws.
    /// </summary>
    public LocalGridDataSource(IEnumerable<object> data)
    {
        Data = data.ToList();
    }

    public List<object> Data { get; }
}
