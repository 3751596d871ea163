/*
 * Defines a grid row for rule action definitions and the grid that lists them. The constructor
 * settles the module and business object, and points the grid's AJAX data source at AllForGrid on
 * RuleActionDefinitions with those two values. Initialize must run before GetColumns, because the
 * action-code column gets its lookup from ActionTypes. SelectViewDefinition also adds the chosen
 * view id to the data source's route values.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.Others;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition
{
    public class RuleActionDefinitionInlineVM : IPelbefenCloneable
    {

        public Guid? Id { get; set; }

        [Display(Name = "Action type name")]
        public int ActionCode { get; set; }

        [Display(Name = "Name")]
        [Required(ErrorMessage = "Name is required!")]
        [MaxLength(255, ErrorMessage = "Name shouldn't have more than 255 characters!")]
        public string Name { get; set; }

        [Display(Name = "Description")]
        [MaxLength(1024, ErrorMessage = "Description shouldn't have more than 1024 characters!")]
        public string? Description { get; set; }

        /// <summary>
        /// The action's settings kept as one raw string.
        /// </summary>
        public string Parameters { get; set; }

        [Display(Name = "Rule action relation")]
        public string RuleActionRelation { get; set; }

        [Display(Name = "Workflow action relation")]
        public string WorkflowActionRelation { get; set; }

        [Display(Name = "Action type name")]
        public string ActionTypeName { get; set; }
    }
    public class RuleActionDefinitionGridVM : GridReportVM<RuleActionDefinitionInlineVM>
    {
        public MHModule Module { get; set; }

        public int? BusinessObject { get; set; }

        public SelectList ActionTypes { get; set; }

        public RuleActionDefinitionGridVM(MHModule module, int? businessObject) : base("GridRuleActionDefinitions")
        {
            this.Module = module;
            // An explicit business object is used as given. Only when it is null is one derived
            // from the module by BusinessObjectHelper.
            this.BusinessObject = businessObject ?? BusinessObjectHelper.DeterminateBusinessObject(module, businessObject);
            // Route values carry the resolved BusinessObject, not the raw argument that may be
            // null.
            this.DataSource = new AjaxGridDataSource("AllForGrid", "RuleActionDefinitions", new { module, businessObject = this.BusinessObject });
        }

        public async Task Initialize(ApiContext apiContext, TranslationService translationService)
        {
            var ruleActionTypes = await apiContext.RuleActionTypes.GetAllForModule(this.Module, this.BusinessObject);
            // Option values are ActionCode and labels are NameTranslated, which match the
            // ActionCode foreign column below.
            this.ActionTypes = new SelectList(ruleActionTypes, "ActionCode", "NameTranslated");
        }

        public override IEnumerable<GridColumn> GetColumns()
        {
            // Only Name is shown by default. The relation columns are hidden and can't be filtered
            // or sorted.
            yield return new GridDataColumn(nameof(RuleActionDefinitionInlineVM.Name)).MinWidth(500).Template($"ruleActionNameWithIconTemplate");
            yield return new GridDataColumn(nameof(RuleActionDefinitionInlineVM.RuleActionRelation)).Hide().Filterable(false).Sortable(false).Template($"ruleActionRelationTemplate");
            yield return new GridDataColumn(nameof(RuleActionDefinitionInlineVM.WorkflowActionRelation)).Hide().Filterable(false).Sortable(false).Template($"workflowActionRelationTemplate");
            // ActionTypes is null until Initialize has run.
            yield return new GridForeignColumn(nameof(RuleActionDefinitionInlineVM.ActionCode), this.ActionTypes).Template("actionTypeNameTemplate").Hide();
            yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete);
        }

        public override void SelectViewDefinition(Guid? id)
        {
            // The cast depends on DataSource still being the AjaxGridDataSource set in the
            // constructor.
            base.SelectViewDefinition(id);
            ((AjaxGridDataSource)this.DataSource).RouteData.TryAdd("viewDefinitionId", id);
        }
    }
}
