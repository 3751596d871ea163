/*
 * Immutable navigation tree node holding its child pages; ShowChildrenInMainMenu is true unless
 * set otherwise at initialization.
 */
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.Navigation
{
    public sealed record NavigationPage(
        string Id,
        string PageId,
        string Title,
        string Url,
        string Icon,
        string Image,
        IReadOnlyList<NavigationPage> Children
    )
    {
        public bool ShowChildrenInMainMenu { get; init; } = true;
    }
}
