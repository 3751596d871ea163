/*
 * Optional breadcrumb overrides; each value is null when not supplied.
 */
namespace Pelbefen.Web.Console.Models.Navigation;

public sealed record PageBreadcrumbArguments(
    string? Title = null,
    string? Suffix = null,
    object? RouteValues = null
);
