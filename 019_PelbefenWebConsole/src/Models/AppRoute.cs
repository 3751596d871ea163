/*
 * Holds one navigation entry: a display name, the action and controller that route to it, optional
 * route values, an icon or image, and nested child entries.
 */
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models;

public class AppRoute
{
    public AppRoute(string name, string action, string controller, object routeData = null, string icon = null, string imageUrl = null)
    {
        this.Name = name;
        this.Action = action;
        this.Controller = controller;
        this.RouteData = routeData;
        this.Icon = icon;
        this.ImageUrl = imageUrl;
    }

    public string Name { get; set; }
    public string Action { get; set; }
    public string Controller { get; set; }
    public object RouteData { get; set; }
    public string Icon { get; set; }
    public string ImageUrl { get; set; }
    /// <summary>
    /// The constructor does not set this, so it stays null until assigned.
    /// </summary>
    public IEnumerable<AppRoute> Children { get; set; }
}
