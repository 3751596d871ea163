/*
 * Feeds the directory-service workstations grid with rows fetched through the workstations API
 * client and mapped to view models by AutoMapper. Index renders the grid page and All supplies its
 * data.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Antiforgery;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.DirectoryService;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.CMDB.DirectoryService;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.CMDB.DirectoryService;
using System.Net.Http.Headers;
using static Pelbefen.Web.Console.Services.NotificationService;

namespace Pelbefen.Web.Console.Controllers;

public class DirectoryServiceWorkstationsController : BaseHorizonController
{
    public DirectoryServiceWorkstationsController(ApiContext apiContext,
            NotificationService notifficationService,
            IMapper mapper) : base(apiContext, notifficationService, mapper)
    {
    }

    [AuthorizePolice(PermissionCode.AccessToDirectoryServiceSynchronizationLogs)]
    public Task<IActionResult> Index(Guid? viewDefinitionId)
    {
        return GridResult(new DirectoryServiceWorkstationsGridVM(), viewDefinitionId);
    }

    [AuthorizePolice(PermissionCode.AccessToDirectoryServiceSynchronizationLogs)]
    public async Task<IActionResult> All([DataSourceRequest] DataSourceRequest request, bool includeOrganizationalStructure = false, bool includeManagedBy = false)
    {
        var client = apiContext.DirectoryServiceWorkstations;
        // Organizational structure and managed-by details are requested on every call before the
        // fetch.
        client.WithOrganizationalStructure();
        client.WithManagedBy();
        // The current HTTP request is handed to the client along with the fetch.
        var result = await client.GetAllAsync(HttpContext.Request);

        var vms = mapper.Map<List<DirectoryServiceWorkstationVM>>(result.Content);

        // Total comes from the API's paging metadata, not from vms.Count, so the pager shows the
        // full result count rather than only the rows returned in this response.
        DataSourceResult res = new()
        {
            Data = vms,
            Total = result.Metadata.Paging.Total
        };

        return Json(res);
    }
}
