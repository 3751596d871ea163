/*
 * Grid of the conditions of one form definition. Rows are loaded through an AJAX source that
 * passes the form id as formId, and each row shows the condition name with update and delete
 * actions.
 */
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Core.FormDefinitionCondition;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.Core.FormDefinitionCondition;

public class FormDefinitionConditionGridVM :  GridReportVM<FormDefinitionConditionVM>
{
    public Guid? FormId { get; private set; }

    public FormDefinitionConditionGridVM(Guid formId) : base("FormDefinitionConditionGrid")
    {
        FormId = formId;
        AutoFill = true;
    }

    /// <summary>
    /// A new source is built on each read, so it always carries the current FormId.
    /// </summary>
    public override GridDataSource DataSource => new AjaxGridDataSource("All", "FormDefinitionConditions", new { formId = FormId }, "");

    public override IEnumerable<GridColumn> GetColumns()
    {
        yield return new GridDataColumn("Name").MinWidth(500);

        // The two flags are combined with a bitwise OR, so one column offers both actions.
        yield return new GridCrudColumn(
            GridCrudAction.Update |
            GridCrudAction.Delete
        );
    }
}
