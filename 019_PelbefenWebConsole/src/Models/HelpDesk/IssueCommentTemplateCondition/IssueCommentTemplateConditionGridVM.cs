/*
 * Grid of the conditions attached to one comment template. The template id given to the
 * constructor is kept in a property with a private setter. It is sent as the id route value to
 * IssueCommentTemplateConditionsController.All each time DataSource is read, so an instance stays
 * tied to one template.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.Console.Controllers;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCommentTemplateCondition;

public class IssueCommentTemplateConditionGridVM : GridReportVM<IssueCommentTemplateConditionVM>
{

    public override GridDataSource DataSource
        => new AjaxGridDataSource(readAction: nameof(IssueCommentTemplateConditionsController.All),
                                  readController: ControllerTraits<IssueCommentTemplateConditionsController>.ControllerName,
                                  routeData: new
                                  {
                                      id = this.IssueCommentTemplateId
                                  },
                                  readData: "");

    public Guid? IssueCommentTemplateId { get; private set; }

    public IssueCommentTemplateConditionGridVM(Guid? issueCommentTemplateId)
        : base("IssueCommentTemplateConditionGrid")
    {
        IssueCommentTemplateId = issueCommentTemplateId;
    }

    public override IEnumerable<GridColumn> GetColumns()
    {
        yield return new GridDataColumn(nameof(IssueCommentTemplateConditionVM.Name));
        yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete);
    }

}
