/*
 * Renders a tree grid for a report in the same way as the flat grid component: the report's key
 * becomes ViewBag.GridName and the report is the model.
 */
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Web.DTO.Settings.UIViewDefinition;

namespace Pelbefen.Web.Console.Views.Shared.Components.HorizonTreeGrid
{
    public class HorizonTreeGridViewComponent : ViewComponent
    {
        public HorizonTreeGridViewComponent()
        {
            
        }
        public IViewComponentResult Invoke(HorizonGrid.IGridReport report)
        {
            ViewBag.GridName = report.Key;

            return View(report);
        }

    }


}
