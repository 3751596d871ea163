/*
 * Defines the grid of agent action definitions: its columns bind to AgentActionDefinitionInlineVM
 * properties, and its rows load by Ajax from the AllForGrid action of the AgentActionDefinition
 * controller. The constructor borrows the localized action-type list from SelectAgentActionTypeVM,
 * so the ActionCode column can show type names instead of numbers. Choosing a view definition
 * passes that id to the data source as a route value for later row requests.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
namespace Pelbefen.Web.Console.Models.AgentInventory.AgentActionDefinition
{
    public class AgentActionDefinitionGridVM : GridReportVM<AgentActionDefinitionInlineVM>
    {
        public AgentActionDefinitionGridVM(IStringLocalizer localizer) : base("AgentActionDefinitionGrid")
        {
            // The list is taken once here, before any GetColumns call, because the ActionCode
            // column maps each stored code to its localized name through it.
            ActionTypes = new SelectAgentActionTypeVM(localizer).ActionTypes;
        }
        /// <summary>
        /// The data source is built once per grid, so route values added to it are kept on later
        /// reads.
        /// </summary>
        public override GridDataSource DataSource { get; set; } = new AjaxGridDataSource("AllForGrid", "AgentActionDefinition");
        public SelectList ActionTypes { get; }
        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn("Name").MinWidth(500).Template("agentActionNameWithIconTemplate");
            yield return new GridDataColumn("Description");
            // The list's values are the int codes of AgentActionType, so a row's ActionCode shows
            // a name only when it equals one of those twelve codes.
            yield return new GridForeignColumn("ActionCode", ActionTypes).Hide();
            yield return new GridDataColumn("CreatedBy").Hide();
            yield return new GridDataColumn("CreatedDate").Format(GridDataColumnFormat.ShortDateTime).Hide();
            yield return new GridDataColumn("UpdatedBy").Hide();
            yield return new GridDataColumn("UpdatedDate").Format(GridDataColumnFormat.ShortDateTime).Hide();
            yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete);
        }
        public override void SelectViewDefinition(Guid? id)
        {
            // The base call runs first. TryAdd then adds viewDefinitionId only if the shared route
            // data lacks that key, so a value stored by an earlier call stays in place.
            base.SelectViewDefinition(id);
            (DataSource as AjaxGridDataSource).RouteData.TryAdd("viewDefinitionId", id);
        }
    }
}
