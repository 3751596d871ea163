/*
 * Configures a multi-select of rule definitions. It loads its items from the AllForList action of
 * the RuleDefinitions controller, shows each item's Name and submits its Id.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonDataSource;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleDefinition
{
    public class RuleDefinitionMultiSelectVM : MultiSelectVM<RuleDefinitionListInlineVM>
    {
        public override AjaxDataSource DataSource { get; set; } = new AjaxDataSource(nameof(Controllers.RuleDefinitionsController.AllForList), "RuleDefinitions");

        public RuleDefinitionMultiSelectVM(string key) : base(key)
        {
            // nameof keeps these bindings in step if a RuleDefinitionListInlineVM property is
            // renamed.
            DataTextField = nameof(RuleDefinitionListInlineVM.Name);
            DataValueField = nameof(RuleDefinitionListInlineVM.Id);
        }
    }
}
