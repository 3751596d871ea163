/*
 * Defines a data column that links each row to a details page. The constructor applies the details
 * template and builds the link from a controller and an action, with "Details" as the default
 * action, so "Orders" alone yields "/Orders/Details".
 */
using System;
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

public class GridDetailsColumn : GridDataColumn
{
    
    public string DetailsLink => $"/{DetailsController}/{DetailsAction}";
    public string DetailsController { get; }
    public string DetailsAction { get; }

    public GridDetailsColumn(string name, string detailsController, string detailsAction = null) : base(name)
    {
        DetailsController = detailsController;
        DetailsAction = detailsAction ?? "Details";
        DetailsTemplate();
    }
}
