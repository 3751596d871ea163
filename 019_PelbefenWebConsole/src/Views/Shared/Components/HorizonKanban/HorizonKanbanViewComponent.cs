using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Requests.EntityServices;
using Pelbefen.Web.Console.Models.User;
using Pelbefen.Web.DTO.BusinessObject;
using Pelbefen.Web.DTO.Requests;
using Pelbefen.Web.DTO.Responses;
using Pelbefen.Web.DTO.Settings.UIFilterDefinition;
using Pelbefen.Web.DTO.Settings.UIViewDefinition;
using Pelbefen.Web.Helpers.Generic;

namespace Pelbefen.Web.Console.Views.Shared.Components.HorizonKanban
{
    public class HorizonKanbanViewComponent : ViewComponent
    {
        public HorizonKanbanViewComponent()
        {

        }
        public async Task<IViewComponentResult> InvokeAsync(HorizonGrid.IKanbanReport report)
        {
            // Nothing is awaited; the method is async only to match the InvokeAsync signature.
            ViewBag.GridName = report.Key;
            return View(report);
        }

    }


}
