/*
 * Describes the grid of AI prompt definitions: rows are loaded over Ajax from the All action of
 * the AIPromptDefinitions controller, and GetColumns yields the columns lazily in display order.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.AI.AIPromptDefinition
{
    public class AIPromptDefinitionGridVM : GridReportVM<AIPromptDefinitionVM>
    {
        public override GridDataSource DataSource { get; set; } = new AjaxGridDataSource(readController: "AIPromptDefinitions", readAction: "All");

        public AIPromptDefinitionGridVM() : base("AIPromptDefinitionsGrid")
        {
            AutoFill = true;
        }

        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn(nameof(AIPromptDefinitionVM.ShortcutText)).Template("AIPromptShortcutTextWithIcon");
            yield return new GridDataColumn(nameof(AIPromptDefinitionVM.Text));
            // The two flags are combined with a bitwise OR, so each row offers both update and
            // delete.
            yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete);
        }
    }
}
