/*
 * Serves the console pages for agent task definitions: a grid of scheduled tasks filtered by
 * definition type, a partial form that creates a definition, and removal by id. Every data call
 * goes through the apiContext inherited from the base controller. Results come back as views, or
 * as JSON for client-side scripts. The create form carries a preview grid of agents that is set up
 * with Initialize and then InitializeAssetColumns each time the partial is rendered, both on first
 * display and after a failed post.
 */
#nullable disable
using AutoMapper;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.Agent;
using Pelbefen.Web.Console.Models.AgentInventory.AgentTaskDefinition;
using Pelbefen.Web.Console.Models.AgentInventory.AgentTaskScheduled;
using Pelbefen.Web.Console.Models.AgentsInventory;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskDefinition.Commands;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskDefinition.Queries;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduled;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Controllers;

public class AgentTaskDefinitionController : BaseHorizonController
{
    /// <summary>
    /// Localizer for AgentTaskPathController resources, handed to the scheduled-task grid model in
    /// Index.
    /// </summary>
    private readonly IStringLocalizer<AgentTaskPathController> _agentTaskPathLocalizer;
    private readonly IStringLocalizer<SharedResource> _sharedlocalizer;

    public AgentTaskDefinitionController(ApiContext apiContext, NotificationService notifficationService, IMapper mapper, IStringLocalizer<AgentTaskPathController> agentTaskPathLocalizer, IStringLocalizer<SharedResource> sharedlocalizer) : base(apiContext, notifficationService, mapper)
    {
        _agentTaskPathLocalizer = agentTaskPathLocalizer;
        _sharedlocalizer = sharedlocalizer;
    }

    public async Task<IActionResult> Index(Pelbefen.Shared.AgentsInventory.AgentTaskDefinitionType type, Guid? viewDefinitionId)
    {
        // The grid model is built for the requested definition type, then prepared with
        // viewDefinitionId before GridResult renders it with the same id.
        var model = new AgentTaskScheduledGridVM(type, _agentTaskPathLocalizer);
        await this.InitializedGridReport(model, viewDefinitionId);

        return await GridResult(model, viewDefinitionId);
    }

    public async Task<JsonResult> AllForGrid([Kendo.Mvc.UI.DataSourceRequest] Kendo.Mvc.UI.DataSourceRequest request)
    {
        // The current HTTP request is forwarded to the API as is. Total comes from the response's
        // paging metadata rather than from result.Count, so a page of 20 rows can still report a
        // total of 500.
        var response = await apiContext.AgentTaskScheduled.GetAllForGrid(this.Request);

        //Map the response
        var result = new List<AgentTaskScheduledInlineVM>();
        response.Content.ForEach(x => result.Add(new AgentTaskScheduledInlineVM(x)));

        return Json(new Kendo.Mvc.UI.DataSourceResult()
        {
            Data = result,
            Total = response.Metadata.Paging.Total
        });
    }

    public async Task<IActionResult> Create(Pelbefen.Shared.AgentsInventory.AgentTaskDefinitionType type)
    {
        var model = new AgentTaskDefinitionVM();
        model.Type = type;
        // Fixes the preview grid's columns by their asset field paths.
        model.PreviewGrid = new AgentGridVM(["Asset.Name", "Asset.OrganizationalStructuresFormatted", "Asset.UsedBy.FullName", "Asset.InventoryNo"]);
        // Rows come from the WindowsAgents AllForGrid action, with extra query values supplied by
        // the client-side getPreviewGridParams function.
        model.PreviewGrid.DataSource = new AjaxGridDataSource("AllForGrid", "WindowsAgents", new { }, "getPreviewGridParams");
        await model.PreviewGrid.Initialize(apiContext, _sharedlocalizer, null, null, mapper); // the grid names its columns once Initialize has run
        await model.PreviewGrid.InitializeAssetColumns(apiContext, _sharedlocalizer);
        return PartialView(model);
    }

    [HttpPost]
    public async Task<IActionResult> Create(AgentTaskDefinitionVM model)
    {
        IActionResult result;
        // Only a valid model reaches the API; an invalid one is answered with the form re-rendered
        // as a partial.
        if (this.ModelState.IsValid)
        {
            try
            {
                var command = new CreateAgentTaskDefinitionCommand()
                {
                    TaskSchedulerDefinitionId = model.TaskSchedulerDefinitionId,
                    AgentTaskPathId = model.AgentTaskPathId,
                    AgentIds = model.AgentIds,
                    OrganizationalStructureIds = model.OrganizationalStructureIds,
                    LocationStructureIds = model.LocationStructureIds,
                    AgentConditionalGroupIds = model.AgentConditionalGroupIds,
                    ScheduledExecutionDate = model.ScheduledExecutionDate,
                    Type = model.Type
                };

                // Any exception from this call or from reading response.Content lands in the catch
                // below, which answers success=false with no message.
                var response = await apiContext.AgentTaskDefinition.CreateAsync(command);

                var insertedId = response.Content.Id;
                result = Json(new { success = true, id = insertedId, name = command.Name });

            }
            catch
            {
                // Same grid setup and order as the GET action, repeated on the posted model's
                // grid.
                await model.PreviewGrid.Initialize(apiContext, _sharedlocalizer, null, null, mapper); // the grid names its columns once Initialize has run
                await model.PreviewGrid.InitializeAssetColumns(apiContext, _sharedlocalizer);
                result = Json(new { success = false });
            }
        }
        else
        {
            // Rebuilt before JsonNotSucceedCreatePartial renders the form, in the same order as
            // the GET action.
            await model.PreviewGrid.Initialize(apiContext, _sharedlocalizer, null, null, mapper); // the grid names its columns once Initialize has run
            await model.PreviewGrid.InitializeAssetColumns(apiContext, _sharedlocalizer);
            var partial = await JsonNotSucceedCreatePartial(model);
            result = partial;
        }
        return result;
    }


    public async Task<IActionResult> Remove(Guid id)
    {
        var response = await apiContext.AgentTaskDefinition.RemoveAsync(id);

        // Only 204 No Content counts as success; any other status, including 200, becomes 400 Bad
        // Request for the caller.
        if (response != System.Net.HttpStatusCode.NoContent)
        {
            return BadRequest();
        }

        return NoContent();
    }
}
