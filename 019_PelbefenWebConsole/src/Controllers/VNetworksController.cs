/*
 * Feeds a Kendo grid with virtual networks. All loads them from the API, optionally limited to one
 * vIElementId, projects each into VNetworkVM and applies the grid's paging, sorting and filtering
 * in memory with ToDataSourceResult.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;
using Pelbefen.Web.Console.Models.Settings;
using System.Linq;

using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Virtualization;
using Pelbefen.Web.Console.Services;
using System;

namespace Pelbefen.Web.Console.Controllers
{
    public class VNetworksController : BaseHorizonController
    {
        public VNetworksController(ApiContext apiContext, NotificationService notificationService, IMapper mapper) : base(apiContext, notificationService, mapper)
        {
        }

        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request, Guid? vIElementId = null)
        {
            // The raw HTTP request goes to the client, not the parsed DataSourceRequest.
            var response = await apiContext.VNetworkClient.GetAllAsync(Request, vIElementId);
            var data = response.Content.Select(x => new VNetworkVM(x));
            return Json(data.ToDataSourceResult(request));
        }
    }
}
