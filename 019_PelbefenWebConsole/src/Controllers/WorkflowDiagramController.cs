/*
 * Serves a workflow diagram as JSON: a workflow's nodes, its connections and one node's detail
 * rows, all read through the workflow API client, plus a POST that saves node coordinates.
 * AllNodes turns node DTOs into view models for the user's available languages and can fill
 * summary names. It then orders the nodes topologically by the same connection list that
 * AllConnections returns. NodeDetails and AllNodes each build a fresh details builder from the
 * current request and localizers. Node ids travel as strings in view models and are parsed back to
 * Guid on save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Workflow;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.HelpDesk.Workflow;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Commands;

namespace Pelbefen.Web.Console.Controllers;

[AuthorizePolice((PermissionCode)470)]
public class WorkflowDiagramController : BaseHorizonController
{
    private readonly IStringLocalizer<SharedResource> localizer;

    private readonly TranslationService translationService;

    private readonly IStringLocalizerFactory localizerFactory;

    private readonly IHtmlLocalizer<SharedResource> htmlLocalizer;

    private readonly IWebHostEnvironment hostEnvironment;

    public WorkflowDiagramController(ApiContext apiContext, NotificationService notifficationService, IMapper mapper, IStringLocalizer<SharedResource> localizer, TranslationService translationService, IStringLocalizerFactory localizerFactory, IHtmlLocalizer<SharedResource> htmlLocalizer, IWebHostEnvironment hostEnvironment)
        : base(apiContext, notifficationService, mapper)
    {
        this.localizer = localizer;
        this.translationService = translationService;
        this.localizerFactory = localizerFactory;
        this.htmlLocalizer = htmlLocalizer;
        this.hostEnvironment = hostEnvironment;
    }

    /// <summary>
    /// withNames both flags name filling inside FromDto and triggers the extra summary-name pass,
    /// while withGrid adds a placeholder first row.
    /// </summary>
    public async Task<JsonResult> AllNodes([DataSourceRequest] DataSourceRequest request, Guid workflowId, bool withGrid = true, bool withNames = false)
    {
        List<Pelbefen.Web.DTO.HelpDesk.Workflow.WorkflowNodeDto> nodes = (List<Pelbefen.Web.DTO.HelpDesk.Workflow.WorkflowNodeDto>)await base.apiContext.WorkflowClient.AllNodesWithObjects(workflowId, false, false);
        var localizationSettings = await translationService.GetLocalizationSettings();
        List<WorkflowDiagramNodeVM> model = (from x in nodes
                                             select WorkflowDiagramNodeVM.FromDto(x, localizationSettings.UserAvalaibleLanguages, withNames)).ToList();
        if (withNames)
        {
            await CreateDetailsBuilder().FillSummaryNamesAsync(model, nodes, localizationSettings.UserAvalaibleLanguages);
        }

        // Connections are fetched here only to order the nodes, and each one gets an empty label.
        List<Pelbefen.Web.DTO.HelpDesk.Workflow.WorkflowNodeConnectionDto> connectionDtos = (await base.apiContext.WorkflowClient.GetAllConnections(workflowId)).Content;
        List<WorkflowDiagramConnectionVM> connections = (from x in connectionDtos
                                                         select new WorkflowDiagramConnectionVM(x.ParentNodeId, x.ChildNodeId, "")
                                                         {
                                                             OnFalse = x.OnFalse,
                                                             OnTrue = x.OnTrue
                                                         }).ToList();
        // Sorting happens before the placeholder insert and before the Kendo request runs, so the
        // request's own sort can still reorder the result.
        List<WorkflowDiagramNodeVM> orderedNodes = Helpers.WorkflowNodeSorter.SortTopologically(model, connections);

        if (withGrid)
        {
            // The placeholder gets a new random Id on every call, so its id never matches between
            // two requests, and node type -1 with selection and editing turned off.
            orderedNodes.Insert(0, new WorkflowDiagramNodeVM
            {
                Id = Guid.NewGuid().ToString(),
                NodeType = (WorkflowNodeType)(-1),
                CanSelect = false,
                CanEdit = false
            });
        }

        // ToDataSourceResult applies the grid request's paging, sorting and filtering to the list
        // in memory, so every node is loaded before a page is cut.
        return Json(orderedNodes.ToDataSourceResult(request));
    }

    public async Task<JsonResult> NodeDetails(Guid nodeId)
    {
        Pelbefen.Web.DTO.HelpDesk.Workflow.WorkflowNodeDto dto = (await base.apiContext.WorkflowClient.GetNodeWithObjects(nodeId)).Content;
        // An unknown node yields an empty JSON array rather than an error, so the caller always
        // receives a list.
        if (dto == null)
        {
            return Json(new List<WorkflowDiagramNodeDetailVM>());
        }

        var localizationSettings = await translationService.GetLocalizationSettings();
        List<WorkflowDiagramNodeDetailVM> details = await CreateDetailsBuilder().BuildAsync(dto, localizationSettings.UserAvalaibleLanguages);

        return Json(details);
    }

    /// <summary>
    /// A new builder is made per call because it captures the current Request along with the
    /// localizers.
    /// </summary>
    private Helpers.WorkflowNodeDetailsBuilder CreateDetailsBuilder()
    {
        return new Helpers.WorkflowNodeDetailsBuilder(apiContext, Request, localizerFactory, hostEnvironment.ApplicationName, localizer, htmlLocalizer);
    }

    public async Task<JsonResult> AllConnections([DataSourceRequest] DataSourceRequest request, Guid workflowId)
    {
        List<Pelbefen.Web.DTO.HelpDesk.Workflow.WorkflowNodeConnectionDto> connections = (await base.apiContext.WorkflowClient.GetAllConnections(workflowId)).Content;
        // Same mapping as in AllNodes; change both together so the grid and the node ordering
        // agree on connections.
        List<WorkflowDiagramConnectionVM> model = (from x in connections
                                                   select new WorkflowDiagramConnectionVM(x.ParentNodeId, x.ChildNodeId, "")
                                                   {
                                                       OnFalse = x.OnFalse,
                                                       OnTrue = x.OnTrue
                                                   }).ToList();
        return Json(model.ToDataSourceResult(request));
    }

    /// <summary>
    /// This method repeats the class-level permission check on top of the one the class already
    /// carries.
    /// </summary>
    [HttpPost]
    [AuthorizePolice((PermissionCode)470)]
    public async Task<JsonResult> UpdateNodePositions([FromBody] List<WorkflowDiagramNodeVM> nodes, Guid workflowId, string layoutType = null, bool hideNotification = false)
    {
        // Only Id and coordinates are sent; Guid.Parse throws a FormatException if any posted id
        // is not a GUID string, which fails the whole batch before the API is called.
        UpdateNodePositionsCommand command = new UpdateNodePositionsCommand
        {
            WorkflowId = workflowId,
            Nodes = (from x in nodes
                     select new Pelbefen.Web.DTO.HelpDesk.Workflow.WorkflowNodeDto
                     {
                         Id = Guid.Parse(x.Id),
                         X = x.x,
                         Y = x.y
                     }).ToList(),
            LayoutType = layoutType
        };
        await base.apiContext.WorkflowClient.UpdateNodePositions(command);
        // With hideNotification set, the save still happens and only the "Saved..." message is
        // skipped.
        if (!hideNotification)
        {
            await Notify(localizer["Saved..."].Value);
        }

        return JsonSucced();
    }
}
