/*
 * Plain data holder for an issue's history widget: an id, an optional grid report, a title and a
 * request flag.
 */
using Pelbefen.Shared;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue;

public class IssueHistoryWidgetVM : ITitled
{
    public Guid Id { get; set; }
    /// <summary>
    /// Nullable, so consumers must handle a missing grid.
    /// </summary>
    public IGridReport? HistoryGrid { get; set; }
    public string? Title { get; set; }
    public bool AnyHttpRequests { get; set; }
}
