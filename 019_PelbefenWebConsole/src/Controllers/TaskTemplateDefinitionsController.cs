/*
 * Exposes the task template definitions as grid data, read through the
 * TaskTemplateDefinitionClient on the base ApiContext.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Automation;
using Pelbefen.Web.DTO.Automation.Queries;
using System;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Controllers;

/// <summary>
/// Controller for managing task template definitions.
/// </summary>
public class TaskTemplateDefinitionsController : BaseHorizonController
{
    public TaskTemplateDefinitionsController(
        ApiContext apiContext,
        NotificationService notifficationService,
        IMapper mapper
    ) : base(apiContext, notifficationService, mapper)
    {
    }

    /// <summary>
    /// Fetches every template definition and lets Kendo apply the grid request's paging, sorting
    /// and filtering to the result before returning it as JSON.
    /// </summary>
    public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
    {
        var responseItems = await apiContext.TaskTemplateDefinitionClient.GetAllAsync();

        return Json(responseItems.ToDataSourceResult(request));
    }
}
