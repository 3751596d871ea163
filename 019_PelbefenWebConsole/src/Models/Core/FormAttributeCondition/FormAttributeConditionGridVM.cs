/*
 * Grid of the conditions that belong to one form attribute, named FormAttributeConditionGrid, with
 * a name column plus update and delete actions. The attribute id, attribute name and form id are
 * fixed at construction and cannot be changed from outside the class. Each time the data source is
 * read, the attribute id goes along with it.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.Core.FormAttributeCondition;

public class FormAttributeConditionGridVM : GridReportVM<FormAttributeConditionVM>
{
    public FormAttributeConditionGridVM(Guid? attributeId, string formAttributeName, Guid? formId)
        : base("FormAttributeConditionGrid")
    {
        FormAttributeId = attributeId;
        FormAttributeName = formAttributeName;
        FormId = formId;
    }

    public Guid? FormAttributeId { get; private set; }
    public string FormAttributeName { get; private set; }
    public Guid? FormId { get; private set; }

    /// <summary>
    /// The attribute id travels in an anonymous object whose member is named FormAttributeId; a
    /// null attributeId is passed as a null member, not left out.
    /// </summary>
    public override GridDataSource DataSource => new AjaxGridDataSource("All", "FormAttributeConditions", new { FormAttributeId });

    public override IEnumerable<GridColumn> GetColumns()
    {
        yield return new GridDataColumn("Name");
        yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete);
    }
}
