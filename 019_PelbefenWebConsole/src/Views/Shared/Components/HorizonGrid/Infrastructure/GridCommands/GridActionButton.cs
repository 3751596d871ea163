/*
 * Holds the settings of one grid action button: name, theme colour, caption, event name, icon and
 * an optional permission code. The parameterless constructor leaves every value unset, and only
 * Content can be changed afterwards.
 */
using Kendo.Mvc.UI;
using Pelbefen.Shared;
using System;

namespace Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.Infrastructure.GridCommands;

public class GridActionButton
{
    public GridActionButton()
    { }
    public GridActionButton(string name, ThemeColor themeColor, string content, string @event, string icon, PermissionCode? permissionCode = null)
    {
        Name = name;
        ThemeColor = themeColor;
        Content = content;
        Event = @event;
        Icon = icon;
        PermissionCode = permissionCode;
    }

    public string Name { get; }
    public ThemeColor ThemeColor { get; }
    public string Content { get; set; }
    public string Event { get; }
    public string Icon { get; }

    public PermissionCode? PermissionCode { get; }
}
