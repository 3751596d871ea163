/*
 * Bundles a report definition and a grid report into one view model.
 */
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.Reports;

public class ReportDetailsVM
{
    public ReportDefinitionVM ReportDefinition { get; set; }
    public IGridReport GridReport { get; set; }
}
