/*
 * Builds the menu, breadcrumbs and page search for the current user from a page catalog, keeping
 * only nodes that pass permission, license and reservation checks. GetMenuAsync resolves the
 * user's audience menu once, and SearchAsync searches that cached menu. GetBreadcrumbsAsync asks
 * GetPath for a chain of placements, walks the audience menu beside it to decide which crumbs get
 * links, and formats the titles. Check results and URLs are cached for the life of the instance.
 */
using System.Globalization;
using System.Text;

using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Localization;

using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.Navigation;

namespace Pelbefen.Web.Console.Services.Navigation;

public sealed class PageNavigationService(PageCatalog catalog, IPageNavigationContext context, IStringLocalizer<BreadcrumbResource> localizer)
{
    /// <summary>
    /// The task itself is cached, so later calls share one resolution and the audience is read only
    /// once.
    /// </summary>
    public Task<IReadOnlyList<NavigationPage>> GetMenuAsync() => this.menu ??= this.ResolveMenuAsync(catalog.GetMenu(this.Audience));

    public async Task<IReadOnlyList<PageBreadcrumb>> GetBreadcrumbsAsync(string pageId, bool isRegisters = false, PageBreadcrumbArguments? arguments = null, IReadOnlyDictionary<string, PageBreadcrumbArguments>? ancestors = null)
    {
        // MenuCount counts the leading nodes taken from a menu tree; any later nodes were appended
        // through breadcrumb parents.
        var (path, menuCount) = this.GetPath(pageId);
        // Null means the ID is in no menu and no catalog, or it is a page whose breadcrumb parent
        // chain ends in such an ID.
        if (path is null)
            return !catalog.Pages.TryGetValue(pageId, out var page)
                ? throw new ArgumentException("Unknown page ID.", nameof(pageId))
                : throw new InvalidOperationException($"The page has no breadcrumb placement: {page.Id}");

        var result = new List<PageBreadcrumb>(path.Count);
        var audiencePath = catalog.GetMenu(this.Audience);
        // Once false it stays false, so every crumb after the first break in the user's menu has
        // no link.
        var followsAudience = true;

        for (var index = 0; index < path.Count; index++)
        {
            var node = path[index];
            var current = index == path.Count - 1;
            PageBreadcrumbArguments? values = null;
            // Ancestors are looked up by placement ID, and by page ID only if that fails; the last
            // crumb uses the caller's arguments.
            if (current)
                values = arguments;
            else if (ancestors is not null && !ancestors.TryGetValue(node.Id, out values) && node.Page is not null)
                _ = ancestors.TryGetValue(node.Page.Id, out values);

            var label = this.GetTitle(node, isRegisters);
            var title = values?.Title ?? label;
            // For example, format "{label}: {title}" with label "Order" and title "42" gives
            // "Order: 42".
            if (values?.Title is not null && node.Page?.TitleFormat is not null)
                title = node.Page.TitleFormat.Replace("{label}", label, StringComparison.Ordinal)
                    .Replace("{title}", title, StringComparison.Ordinal);

            if (!string.IsNullOrWhiteSpace(values?.Suffix))
                title = $"{title} {values.Suffix}";

            PagePlacement? target = node;
            // Menu nodes are matched at the same level of the audience menu, by placement ID and
            // then by page ID, and the match becomes the link target. A node missing from that
            // menu, or unavailable, breaks the links.
            if (index < menuCount)
            {
                var audienceNode = audiencePath.FirstOrDefault(candidate => candidate.Id == node.Id)
                    ?? (node.Page is null ? null : audiencePath.FirstOrDefault(candidate => candidate.Page?.Id == node.Page.Id));
                followsAudience = followsAudience && audienceNode is not null && await this.IsAvailableAsync(audienceNode);
                audiencePath = audienceNode?.Children ?? [];
                target = audienceNode;
            }
            else if (index > 0)
            {
                // Appended nodes must follow their breadcrumb parent; page IDs are compared too
                // because appended placements carry composite IDs.
                var previous = path[index - 1];
                followsAudience = followsAudience && (previous.Id == node.Page!.BreadcrumbParentId || previous.Page?.Id == node.Page!.BreadcrumbParentId);
            }

            // The current crumb, group nodes without a page and crumbs past a break get no URL.
            var url = current || !followsAudience || node.Page is null
                ? null
                : this.GetBreadcrumbUrl(target!, values);

            result.Add(new(title, url));
            values = null;
        }

        return result.AsReadOnly();
    }

    public async Task<IReadOnlyList<PageSearchResult>> SearchAsync(string query, int limit = 20)
    {
        query = query?.Trim();
        // Null, blank or over 200 characters returns nothing.
        if (string.IsNullOrEmpty(query) || query.Length > 200)
            return [];

        query = SearchText(query);
        var compare = CultureInfo.CurrentUICulture.CompareInfo;
        // A null separator splits on whitespace, and the terms are rejoined with single spaces for
        // the whole-title comparisons.
        var terms = query.Split((char[]?)null, StringSplitOptions.RemoveEmptyEntries);
        query = string.Join(' ', terms);
        var matches = Flatten(await this.GetMenuAsync(), [])
            .Where(item => terms.All(term =>
                compare.IndexOf(SearchText(item.Path), term, CompareOptions.IgnoreCase | CompareOptions.IgnoreNonSpace) >= 0));

        // Ranks exact title matches first, then title prefixes, then titles holding every term,
        // then alphabetically. DistinctBy keeps the best-ranked entry per page and URL, and the
        // limit is clamped, so 0 gives 1 and 100 gives 50.
        return matches
            .OrderByDescending(item => compare.Compare(SearchText(item.Title), query, CompareOptions.IgnoreCase | CompareOptions.IgnoreNonSpace) == 0)
            .ThenByDescending(item => compare.IsPrefix(SearchText(item.Title), query, CompareOptions.IgnoreCase | CompareOptions.IgnoreNonSpace))
            .ThenByDescending(item => terms.All(term => compare.IndexOf(SearchText(item.Title), term, CompareOptions.IgnoreCase | CompareOptions.IgnoreNonSpace) >= 0))
            .ThenBy(item => item.Title, StringComparer.CurrentCultureIgnoreCase)
            .DistinctBy(item => (item.PageId, item.Url))
            .Take(Math.Clamp(limit, 1, 50))
            .ToArray();
    }

    private async Task<IReadOnlyList<NavigationPage>> ResolveMenuAsync(IReadOnlyList<PagePlacement> nodes)
    {
        var items = new List<NavigationPage>();
        foreach (var node in nodes)
        {
            if (!await this.IsAvailableAsync(node))
                continue;

            var children = await this.ResolveMenuAsync(node.Children);
            // Groups without a page are dropped when none of their children is visible.
            if (node.Page is null && children.Count == 0)
                continue;

            // The register answer is fetched once, and only when a node has a register title.
            var isRegisters = node.RegisterTitleKey is not null && await (this.registers ??= context.TreatDocumentsAsRegistersAsync());
            var url = node.Page is null ? null : this.GetUrl(node);
            items.Add(new(node.Id, node.Page?.Id, this.GetTitle(node, isRegisters), url, node.Icon, node.Image, children) { ShowChildrenInMainMenu = node.ShowChildrenInMainMenu });
        }

        return items.AsReadOnly();
    }

    private string GetTitle(PagePlacement node, bool isRegisters) => isRegisters && node.RegisterTitleKey is not null ? localizer[node.RegisterTitleKey] : localizer[node.TitleKey];

    private (IReadOnlyList<PagePlacement>? Path, int MenuCount) GetPath(string pageId)
    {
        // IDs that are not a page, and pages without a breadcrumb parent, are found in the menus:
        // the audience menu first, then the agent menu.
        if (!catalog.Pages.TryGetValue(pageId, out var page) || page.BreadcrumbParentId is null)
        {
            var agentPath = FindPath(catalog.AgentMenu, node => node.Id == pageId);
            var destinationId = agentPath?.Last().Page?.Id ?? pageId;
            var path = FindPath(catalog.GetMenu(this.Audience), node => node.Id == pageId)
                ?? FindPath(catalog.GetMenu(this.Audience), node => node.Page?.Id == destinationId)
                ?? agentPath
                ?? FindPath(catalog.AgentMenu, node => node.Page?.Id == destinationId);
            // A page found in no menu becomes a one-node path with menu count 0.
            return path is not null ? (path, path.Count)
                : page is null ? (null, 0)
                : ([new(page.Id, page, page.TitleKey, _ => true, [], [], null, null, false)], 0);
        }

        var (parent, parentMenuCount) = this.GetPath(page.BreadcrumbParentId);
        var breadcrumb = new PagePlacement(page.Id, page, page.TitleKey, _ => true, [], [], null, null, false);
        // The appended node gets a composite ID, so parent "orders" and page "detail" give
        // "orders.detail"; the menu count stays the parent's.
        var resolved = parent is null ? null : parent.Append(breadcrumb with { Id = parent.Last().Id + "." + page.Id }).ToArray();
        return (resolved, parentMenuCount);
    }

    /// <summary>
    /// Strips diacritics by decomposing and dropping nonspacing marks; ł has no decomposition, so
    /// it is replaced by hand, and "Łódź" becomes "Lodz".
    /// </summary>
    private static string SearchText(string value) => string.Concat(value.Normalize(NormalizationForm.FormD)
        .Where(character => CharUnicodeInfo.GetUnicodeCategory(character) is not UnicodeCategory.NonSpacingMark))
        .Replace('ł', 'l')
        .Replace('Ł', 'L')
        .Normalize(NormalizationForm.FormC);

    private string GetUrl(PagePlacement node)
    {
        // Without a route override, all placements of a page share one cached URL keyed by page
        // ID.
        var key = node.RouteOverride is null ? node.Page!.Id : node.Id;
        if (!urls.TryGetValue(key, out var url))
            urls.Add(key, url = context.GetUrl(node.RouteOverride ?? node.Page!.Route));
        return url;
    }

    private string GetBreadcrumbUrl(PagePlacement node, PageBreadcrumbArguments? arguments)
    {
        if (arguments?.RouteValues is null)
            return this.GetUrl(node);

        var route = node.RouteOverride ?? node.Page!.Route;
        // The caller's route values override the route's defaults for the user; this URL is not
        // cached.
        var values = route.GetValues(context.User);
        foreach (var (key, value) in new RouteValueDictionary(arguments.RouteValues))
            values[key] = value;

        return context.GetUrl(route with { Values = _ => values });
    }

    private async Task<bool> IsAvailableAsync(PagePlacement node)
    {
        if (!node.HasPermission(context.User))
            return false;

        foreach (var permission in node.Licenses)
        {
            // Each license check is started once and its task is reused.
            if (!this.licenses.TryGetValue(permission, out var check))
                this.licenses.Add(permission, check = context.HasLicenseAsync(permission));
            if (!await check)
                return false;
        }

        return !node.RequiresReservation || await (this.reservation ??= context.HasReservationAsync());
    }

    private static IReadOnlyList<PagePlacement>? FindPath(IReadOnlyList<PagePlacement> nodes, Func<PagePlacement, bool> match)
    {
        // Checks a whole level before descending and returns the chain from the root to the match,
        // or null.
        var found = nodes.FirstOrDefault(match);
        if (found is not null) return [found];

        foreach (var node in nodes)
        {
            var path = FindPath(node.Children, match);
            if (path is not null) return [node, .. path];
        }

        return null;
    }

    private readonly Dictionary<ModulePermission, Task<bool>> licenses = [];
    private readonly Dictionary<string, string> urls = new(StringComparer.Ordinal);
    private Task<bool>? reservation;
    private Task<bool>? registers;
    private Task<IReadOnlyList<NavigationPage>>? menu;

    /// <summary>
    /// Anonymous portal users come first; an agent for whom HastForcedAgentPortal is true is
    /// treated as a client.
    /// </summary>
    private PageAudience Audience => context.User.IsAnonymousPortalUser() ? PageAudience.AnonymousPortal
        : context.User.IsAgent() && !context.User.HastForcedAgentPortal() ? PageAudience.Agent : PageAudience.Client;

    private static IEnumerable<PageSearchResult> Flatten(IReadOnlyList<NavigationPage> nodes, IReadOnlyList<string> parents)
    {
        foreach (var node in nodes)
        {
            // Walks the tree in pre-order. Nodes without a URL are not yielded, but their titles
            // still prefix their children's paths, as in "Settings / Users".
            var path = parents.Append(node.Title).ToArray();
            if (!string.IsNullOrEmpty(node.Url))
                yield return new(node.PageId, node.Title, node.Url, string.Join(" / ", path), node.Icon, node.Image);
            foreach (var child in Flatten(node.Children, path))
                yield return child;
        }
    }
}
