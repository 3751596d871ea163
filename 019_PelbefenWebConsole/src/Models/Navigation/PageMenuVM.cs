/*
 * Page menu input: the pages to render plus an optional CSS class.
 */
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.Navigation;

public sealed record PageMenuVM(
    IReadOnlyList<NavigationPage> Pages,
    string? CssClass = null
);
