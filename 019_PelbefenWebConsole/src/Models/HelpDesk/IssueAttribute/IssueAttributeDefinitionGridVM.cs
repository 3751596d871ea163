/*
 * Configures the grid that lists issue attribute definitions, reusing the CMDB
 * AttributeDefinitionVM as its row type. Data comes from the All action of the IssueAttributes
 * controller. Both are named by string literals rather than nameof, so the compiler will not flag
 * a renamed controller or action.
 */
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueAttribute;

public class IssueAttributeDefinitionGridVM : GridReportVM<AttributeDefinitionVM>
{

    public IssueAttributeDefinitionGridVM()
        : base("GridIssueAttributes")
    {
    }

    public override GridDataSource DataSource
        => new AjaxGridDataSource(readAction: "All",
                                  readController: "IssueAttributes",
                                  routeData: null,
                                  readData: "");

    public override IEnumerable<GridColumn> GetColumns()
    {
        yield return new GridDataColumn(nameof(AttributeDefinitionVM.Name));
        yield return new GridDataColumn(nameof(AttributeDefinitionVM.LabelTranslated));
        yield return new GridDataColumn(nameof(AttributeDefinitionVM.DictionaryDefinitionName));
        yield return new GridDataColumn(nameof(AttributeDefinitionVM.DataFormat));
        yield return new GridDataColumn(nameof(AttributeDefinitionVM.Required))
            .Template("RequiredIconTemplate");
        yield return new GridDataColumn(nameof(AttributeDefinitionVM.Unique))
            .Template("UniqueIconTemplate");
        // The data type label column can be sorted but not filtered.
        yield return new GridDataColumn(nameof(AttributeDefinitionVM.DataTypeDisplayName))
            .Filterable(false);
        yield return new GridDataColumn(nameof(AttributeDefinitionVM.OrderIndex));
        // The last column offers edit and delete on each row; the two flags are combined with a
        // bitwise OR.
        yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete);
    }

}
