/*
 * Renders a kanban report through the component's view, putting the report's key into ViewBag
 * under GridName, the same entry the grid components use.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.DTO.Settings.UIViewDefinition;

namespace Pelbefen.Web.Console.Views.Shared.Components.HorizonKanban
{
    public class HorizonKanbanViewComponent : ViewComponent
    {
        public HorizonKanbanViewComponent()
        {

        }
        public async Task<IViewComponentResult> InvokeAsync(HorizonGrid.IKanbanReport report)
        {
            ViewBag.GridName = report.Key;
            return View(report);
        }

    }


}
