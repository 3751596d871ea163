/*
 * Immutable title and URL pair, one entry of a breadcrumb trail.
 */
namespace Pelbefen.Web.Console.Models.Navigation;

public sealed record PageBreadcrumb(
    string Title,
    string Url
);
