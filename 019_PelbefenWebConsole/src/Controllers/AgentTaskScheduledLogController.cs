/*
 * Serves the pages and Kendo grid data for scheduled agent task logs and the action rows inside
 * them. Index and the two details actions build grid view models. The details actions also fetch
 * action rows from the API and pick a parent log to show above the grid. GetAgentTaskLogs and
 * GetAgentTaskActions answer the grids' data requests. Both pass the incoming Request to the same
 * API grid call, filter the rows again in memory, and take the total from the API's paging
 * metadata rather than from the filtered list.
 */
using System;
using Kendo.Mvc.Extensions;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;
using Kendo.Mvc.UI;
using Kendo.Mvc.UI.Fluent;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.AgentInventory.AgentTaskScheduledLog;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.ApiClient;
using AutoMapper;
using System.Linq;

namespace Pelbefen.Web.Console.Controllers
{
    public class AgentTaskScheduledLogController : BaseHorizonController
    {
        /// <summary>
        /// Handed to every grid view model this controller builds.
        /// </summary>
        private readonly IStringLocalizer<SharedResource> sharedLocalizer;

        public AgentTaskScheduledLogController(
            IStringLocalizer<SharedResource> sharedLocalizer,
            ApiContext apiContext,
            NotificationService notifficationService,
            IMapper mapper)
            : base(apiContext, notifficationService, mapper)
        {
            this.sharedLocalizer = sharedLocalizer;
        }

        public async Task<IActionResult> Index(Guid? viewDefinitionId, Guid? agentId, Guid? agentTaskScheduledId)
        {
            var grid = new AgentTaskScheduledLogGridVM(sharedLocalizer, agentId, agentTaskScheduledId);
            return await GridResult(grid, viewDefinitionId: viewDefinitionId);
        }

        public async Task<IActionResult> Details(Guid id, Guid? viewDefinitionId)
        {
            var grid = new AgentTaskScheduledActionLogGridVM(sharedLocalizer, logId: id);

            // The returned grid replaces the local one, so the model holds the initialized grid
            // rather than the freshly constructed one.
            grid = await InitializedGridReport(grid, viewDefinitionId);

            var response = await apiContext
                .AgentTaskScheduledLog
                .GetAllForGrid(Request, agentTaskScheduledLogId: id);

            // The API returns action rows, each carrying its parent log. The log shown is taken
            // from the first action of this log. If the log has no action rows, ParentLog is null
            // in the view model.
            var parent = response.Content
                .Where(x => x.AgentTaskScheduledLog != null && x.AgentTaskScheduledLogId == id)
                .Select(x => new AgentTaskScheduledLogVM(x.AgentTaskScheduledLog))
                .FirstOrDefault();

            var model = new AgentTaskScheduledLogDetailsVM
            {
                Grid = grid,
                ParentLog = parent
            };

            return View(model);
        }
        
        public async Task<IActionResult> DetailsForScheduled(Guid id, Guid? viewDefinitionId)
        {
            // With logId null, the grid is scoped by the scheduled task id instead of a single
            // log, and showAgent is turned on.
            var grid = new AgentTaskScheduledActionLogGridVM(sharedLocalizer, logId: null, agentTaskScheduledId: id, showAgent: true);

            grid = await InitializedGridReport(grid, viewDefinitionId);

            var response = await apiContext
                .AgentTaskScheduledLog
                .GetAllForGrid(Request, agentTaskScheduledId: id);

            // Several runs of the scheduled task can match, so the parent is the log of whichever
            // matching action the API returned first.
            var parent = response.Content
                .Where(x => x.AgentTaskScheduledLog != null && x.AgentTaskScheduledLog.AgentTaskScheduledId == id)
                .Select(x => new AgentTaskScheduledLogVM(x.AgentTaskScheduledLog))
                .FirstOrDefault();

            var model = new AgentTaskScheduledLogDetailsVM
            {
                Grid = grid,
                ParentLog = parent
            };

            // Reuses the Details view, since both actions build the same model type.
            return View("Details", model);
        }

        public async Task<IActionResult> GetAgentTaskLogs(Guid? agentId, Guid? agentTaskScheduledId, [DataSourceRequest] DataSourceRequest request)
        {

            var response = await apiContext
                .AgentTaskScheduledLog
                .GetAllForGrid(Request, agentTaskScheduledId: agentTaskScheduledId, agentId: agentId);

            
            // The rows are actions, so grouping by log Id collapses them to one entry per log. For
            // example, three actions of log A and two of log B give two rows. Rows without a log
            // are dropped before the agent and task filters read it.
            var source = response.Content
                .Where(x => x.AgentTaskScheduledLog != null)
                .Where(x => !agentId.HasValue || x.AgentTaskScheduledLog.AgentId == agentId.Value)
                .Where(x => !agentTaskScheduledId.HasValue || x.AgentTaskScheduledLog.AgentTaskScheduledId == agentTaskScheduledId.Value)
                .GroupBy(x => x.AgentTaskScheduledLog.Id)
                .Select(x => new AgentTaskScheduledLogVM(x.First().AgentTaskScheduledLog))
                .ToList();

            // Forcing page 1 makes ToDataSourceResult start from the first fetched row. Left at
            // page 3 with a page size of 10, it would skip the first 20 rows of this
            // already-fetched list.
            request.Page = 1;
            var result = source.ToDataSourceResult(request);
            // Total is the API's paging total of action rows, so the grid's pager spans every
            // page the API can return and not only the current page's logs.
            result.Total = response.Metadata.Paging.Total;

            return Json(result);
        }

        public async Task<IActionResult> GetAgentTaskActions(Guid? logId, Guid? agentTaskScheduledId, [DataSourceRequest] DataSourceRequest request)
        {
            var response = await apiContext
                .AgentTaskScheduledLog
                .GetAllForGrid(Request, agentTaskScheduledLogId: logId, agentTaskScheduledId: agentTaskScheduledId);

            // When agentTaskScheduledId is given, an action without a log compares null and is
            // excluded. With no id, such actions are kept, unlike in GetAgentTaskLogs.
            var source = response.Content
                .Where(x => !logId.HasValue || x.AgentTaskScheduledLogId == logId.Value)
                .Where(x => !agentTaskScheduledId.HasValue || x.AgentTaskScheduledLog?.AgentTaskScheduledId == agentTaskScheduledId.Value)
                .Select(x => new AgentTaskScheduledLogActionVM(x))
                .ToList();

            request.Page = 1;
            var result = source.ToDataSourceResult(request);
            result.Total = response.Metadata.Paging.Total;

            return Json(result);
        }
    }
}
