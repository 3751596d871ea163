/*
 * Immutable search hit that locates a page; icon and image are optional.
 */
namespace Pelbefen.Web.Console.Models.Navigation;

public sealed record PageSearchResult(
    string PageId,
    string Title,
    string Url,
    string Path,
    string? Icon = null,
    string? Image = null
);
