/*
 * Configures the rule-definition grid for one module and an optional business object. The
 * constructor stores that scope. It points the grid's data source at the "All" action of the
 * "RuleDefinitions" controller, with module and businessObject as parameters. It also builds the
 * select list of triggering events. GetColumns yields the columns in display order. The toggle
 * members supply the labels, icons and URL for switching rules on and off in bulk through
 * IPelbefenToggle.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Settings.Translation;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.DTO.Core.EventDefinition;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleDefinition
{
    public class RuleDefinitionGridVM : GridReportVM<RuleDefinitionVM>, IPelbefenToggle
    {
        /// <summary>
        /// Built once in the constructor with Id as the value and Name as the text. The
        /// triggering-event column reuses this instance, so it can only map event ids found in the
        /// events passed in.
        /// </summary>
        public SelectList AvalaibleTriggeringEvent { get; set; }

        public MHModule Module { get; set; }
        public int? BusinessObject { get; set; }

        public string ToggleOnLocalizerKey => "Activate rules";
        public string ToggleOffLocalizerKey => "Deactivate rules";
        public string ToggleOnButtonIcon => "fa-solid fa-plug-circle-check";
        public string ToggleOffButtonIcon => "fa-solid fa-plug-circle-xmark";

        public RuleDefinitionGridVM(MHModule module, int? businessObject, List<EventDefinitionDto> events) : base("GridRuleDefinitions")
        {
            Module = module;
            BusinessObject = businessObject;

            DataSource = new AjaxGridDataSource("All", "RuleDefinitions", new { module, businessObject });
            AvalaibleTriggeringEvent = new SelectList(events, "Id", "Name");
        }

        /// <summary>
        /// Target of the bulk toggle. RuleDefinitionGroupToggleVM carries the selected ids and the
        /// flag for it.
        /// </summary>
        public string ActionUrl => "/RuleDefinitions/Toggle";

        public override IEnumerable<GridColumn> GetColumns()
        {

            yield return new GridDataColumn(nameof(RuleDefinitionVM.IsActive)).Template("ActiveIconTemplate");
            yield return new GridDetailsColumn(nameof(RuleDefinitionVM.Name), "RuleDefinitions");
            yield return new GridDataColumn(nameof(RuleDefinitionVM.Description));
            yield return new GridDataColumn(nameof(RuleDefinitionVM.OrderIndex));
            yield return new GridDataColumn(nameof(RuleDefinitionVM.ActionCount));
            // Foreign-key column: TriggeringEventId values are looked up in
            // AvalaibleTriggeringEvent and rendered through TriggeringEventTemplate.
            yield return new GridForeignColumn(nameof(RuleDefinitionVM.TriggeringEventId), AvalaibleTriggeringEvent).Template("TriggeringEventTemplate");

            // The last column offers every standard CRUD action, plus a "Test" action whose action
            // name is "test".
            yield return new GridCrudColumn(GridCrudAction.All)
                .AddAction(new GridAction(name: "Test", actionName: "test", icon: "fal fa-paper-plane"));
        }
    }
}
