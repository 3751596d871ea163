/*
 * Shows permissions as a tree. Index returns the page, and All loads every permission with its
 * children through ApiContext, maps them to PermissionVM and builds a Kendo tree result. Only the
 * [Authorize] attribute guards both actions.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.Core;
using Pelbefen.Web.Console.Models.Core.Permission;
using Pelbefen.Web.DTO.Core.Permission;
using Pelbefen.Web.DTO.CMDB.Permission.Queries;

namespace Pelbefen.Web.Console.Controllers;

[Authorize]
public class PermissionsController : Controller
{
    private readonly ApiContext apiContext;
    private readonly IMapper mapper;

    public PermissionsController(ApiContext apiContext, IMapper mapper)
    {
        this.apiContext = apiContext;
        this.mapper = mapper;
    }
        
    public IActionResult Index()
    {
        return View();
    }

    public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
    {
        var permissions = await apiContext.Permissions.WithChildren().GetAllAsync();
        var model = mapper.Map<List<PermissionVM>>(permissions);

        // Nodes are nested by matching each ParentId to an Id, and each view model is used as the
        // node's own data.
        var result = model.ToTreeDataSourceResult(request,
            e => e.Id,
            e => e.ParentId,
            e => e);

        return Json(result);
    }
}
