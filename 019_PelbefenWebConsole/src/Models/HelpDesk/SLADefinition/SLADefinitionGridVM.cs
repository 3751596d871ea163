/*
 * Defines the grid that lists SLA definitions. Rows come from an AJAX source, and GetColumns
 * yields the columns in display order. The IPelbefenToggle members supply the localizer keys, Font
 * Awesome icon classes and endpoint path for the activate/deactivate button.
 */
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.HelpDesk.SLADefinition;

public class SLADefinitionGridVM : GridReportVM<SLADefinitionVM>, IPelbefenToggle
{
    /// <summary>
    /// Set inline rather than in the constructor, so every instance starts with the same AJAX
    /// source; a caller can still replace it through the setter.
    /// </summary>
    public override GridDataSource DataSource { get; set; } = new AjaxGridDataSource("All", "SLADefinitions", null, "");

    public SLADefinitionGridVM() : base("GridSLADefinitions")
    {
    }
    public string? ToggleOnLocalizerKey => "Activate";
    public string? ToggleOffLocalizerKey => "Deactivate";
    public string? ToggleOnButtonIcon => "fa-solid fa-plug-circle-check";
    public string? ToggleOffButtonIcon => "fa-solid fa-plug-circle-xmark";
    public string ActionUrl => "/SLADefinitions/Toggle";

    /// <summary>
    /// Columns appear in the order they are yielded. IsActive is drawn by ActiveIconTemplate, the
    /// name column links to details under SLADefinitions, and the description column is included
    /// but hidden.
    /// </summary>
    public override IEnumerable<GridColumn> GetColumns()
    {
        yield return new GridDataColumn(nameof(SLADefinitionVM.IsActive)).Template("ActiveIconTemplate");
        yield return new GridDetailsColumn(nameof(SLADefinitionVM.NameTranslated), "SLADefinitions");
        yield return new GridDataColumn(nameof(SLADefinitionVM.SLAActionDisplay)).Filterable(false);
        yield return new GridDataColumn(nameof(SLADefinitionVM.DescriptionTranslated)).Hide();
        // The raw seconds value is shown through durationDisplayTemplate, and filtering is turned
        // off for this column.
        yield return new GridDataColumn(nameof(SLADefinitionVM.DurationInSeconds)).Filterable(false).Template("durationDisplayTemplate");
        yield return new GridDataColumn(nameof(SLADefinitionVM.OrderIndex));

        yield return new GridCrudColumn(GridCrudAction.All);
    }

}
