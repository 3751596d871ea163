/*
 * Records that describe navigation pages and where they sit in menus. A PageDefinition names a
 * page, its title key and its PageRoute. A PagePlacement puts a page in a tree of child placements
 * and carries a per-user permission check, the required licenses and an optional route that
 * replaces the page's own.
 */
namespace Pelbefen.Web.Console.Models.Navigation
{
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Routing;
    using Pelbefen.Web.Console.Controllers;
    using Pelbefen.Web.Console.Helpers;
    using System;
    using System.Collections.Generic;
    using System.Security.Claims;

    public sealed record PageDefinition(
        string Id,
        string TitleKey,
        PageRoute Route,
        string? BreadcrumbParentId = null,
        string? TitleFormat = null);

    public sealed record PageRoute(
        string Action,
        string Controller,
        Func<ClaimsPrincipal, object?>? Values = null)
    {
        /// <summary>
        /// With no Values delegate the constructor gets null and returns an empty dictionary.
        /// Otherwise the object the delegate builds for this user, such as an anonymous object, has
        /// its properties turned into route values.
        /// </summary>
        public RouteValueDictionary GetValues(ClaimsPrincipal user) =>
            new RouteValueDictionary(Values?.Invoke(user));
    }

    public sealed record PagePlacement(
        string Id,
        PageDefinition Page,
        string TitleKey,
        Func<ClaimsPrincipal, bool> HasPermission,
        IReadOnlyList<ModulePermission> Licenses,
        IReadOnlyList<PagePlacement> Children,
        string? Icon = null,
        string? Image = null,
        bool RequiresReservation = false,
        string? RegisterTitleKey = null,
        PageRoute? RouteOverride = null)
    {
        /// <summary>
        /// Defaults to true and can only be changed in an object initializer.
        /// </summary>
        public bool ShowChildrenInMainMenu { get; init; } = true;
    }
}
