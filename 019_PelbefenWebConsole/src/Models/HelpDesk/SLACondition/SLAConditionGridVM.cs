/*
 * Configures the grid of SLA conditions for one SLA definition and action type. The constructor
 * stores both values and turns on AutoFill. Each read of DataSource builds a new Ajax source
 * calling the All action of the SLAConditions controller, with the two values as parameters. The
 * columns are the templated name and an update/delete column.
 */
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.HelpDesk.SLACondition
{
    public class SLAConditionGridVM : GridReportVM<SLAConditionVM>
    {
        private Guid? slaDefinitionId;
        private SLAConditionActionType actionType;

        public SLAConditionGridVM(Guid slaDefinitionId, SLAConditionActionType actionType, string key) : base(key)
        {
            this.slaDefinitionId = slaDefinitionId;
            this.actionType = actionType;
            AutoFill = true;
        }

        public override GridDataSource DataSource => new AjaxGridDataSource(nameof(Controllers.SLAConditionsController.All), "SLAConditions", new { slaDefinitionId = slaDefinitionId, actionType = actionType });

        public override IEnumerable<GridColumn> GetColumns()
        {
            // The name column has a minimum width of 400 and renders through
            // SLAConditionGridTemplate.
            yield return new GridDataColumn(nameof(SLAConditionVM.Name)).MinWidth(400).Template("SLAConditionGridTemplate");
            yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete);
        }
    }
}
