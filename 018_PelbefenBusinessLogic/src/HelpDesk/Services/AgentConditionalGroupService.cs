/*
 * Background worker that keeps agent conditional group membership in line with each group's stored
 * filter. StartAsync loops until cancellation. In each pass it waits for the host to signal work,
 * reads every DralaDex entry through a system context, then runs DoWorkAsync inside a separate
 * context for each one. DoWorkAsync evaluates each group's filter through the agent grid query and
 * compares the matching agent ids with the existing AgentRelation rows. It then adds or removes
 * relations, stores the agent count and commits once per entry. The result of each pass is
 * reported back to the host.
 */
using AutoMapper;
using Kendo.Mvc.UI;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Shared;
using Pelbefen.Shared.WorkSchedules;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Kendos;
using Pelbefen.Web.DTO.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.Queries;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using System;


namespace Pelbefen.BusinessLogic.HelpDesk.Services
{
    public class AgentConditionalGroupService
    {
        /// <summary>
        /// A factory is held instead of a context so that the system context and each per-horizon
        /// context can be created and disposed within a single pass.
        /// </summary>
        private readonly DAOContextFactory contextFactory;
        private readonly IMapper mapper;
        private readonly ILogger<AgentConditionalGroupService> logger;
        public AgentConditionalGroupService(DAOContextFactory contextFactory, IMapper mapper, ILogger<AgentConditionalGroupService> logger)
        {
            this.contextFactory = contextFactory;
            this.mapper = mapper;
            this.logger = logger;
        }

        public async Task StartAsync(CancellationToken ct, IHorizonHostedService host)
        {
            logger.LogInformation("AgentConditionalGroupService service started");
            while (!ct.IsCancellationRequested)
            {
                try
                {
                    // An OperationCanceledException thrown here or later in the pass is handled
                    // below: Cancelled is reported and the method returns.
                    await host.WaitForWork();

                    List<Pelbefen.Domain.Entities.DralaDex> horizons;
                    // The list is fully read before this system context is disposed, so the loop
                    // below no longer depends on it.
                    using (var systemContext = contextFactory.CreateContextForSystem())
                    {
                        horizons = (await systemContext.DralaDexRepository.GetAllAsync()).Data;
                    }

                    foreach (var horizon in horizons)
                    {
                        // An exception inside one horizon leaves this foreach, so the remaining
                        // horizons are skipped for this pass and the pass is reported as failed.
                        using (var context = contextFactory.CreateContextForHorizon(horizon.Id))
                        {
                            await DoWorkAsync(context);
                        }
                    }

                    await host.ReportWorkStatus(WorkScheduleStatus.Success);
                }
                catch (OperationCanceledException)
                {
                    await host.ReportWorkStatus(WorkScheduleStatus.Cancelled);
                    return;
                }
                catch (Exception ex)
                {
                    // Other errors do not end the loop: after logging, recording LastError and
                    // reporting Failed, the service goes back to waiting for the next work signal.
                    logger.LogError(ex, "AgentConditionalGroupService error");
                    host.LastError = ex.ToString();
                    await host.TryReportWorkStatus(WorkScheduleStatus.Failed, ex.ToString());
                }
            }

            logger.LogInformation("AgentConditionalGroupService stopped");
        }

        private async Task DoWorkAsync(DAOContext context)
        {
            // Groups are read without tracking, because only their Id and Filters are used and no
            // group entity is changed here.
            var agentConditionalGroups = (await context.AgentConditionalGroupRepository.GetAllAsNoTrackingAsync()).Data;
            var filterFactory = new KendoFilterFactory(logger);
            foreach (var agentConditionalGroup in agentConditionalGroups)
            {
                // Each group's stored Filters value is turned into a Kendo DataSourceRequest, so
                // membership is whatever the agent grid would show for that filter.
                var variable = filterFactory.BuildDataQuery(agentConditionalGroup.Filters);
               
                var query = new GetWindowsAgentGridInlineListQuery
                {
                    DataSourceRequest = variable.DataSourceRequest,
                    
                };

                                      
                var agentsResult = await context.AgentRepository.GetWindowsAgentListForGrid(
                    query,
                    null);

                var agents = agentsResult.Data; // List<AgentGridInlineDto>

                // IDs from new result (snapshot)
                var newAgentIds = agents
                    .Select(a => a.Id)
                    .ToHashSet();

                // IDs already present in relations table (bulk read once)
                var existingAgentIds = (await context.AgentRelationRepository
                    .GetAgentIdsForAgentConditionalGroup(agentConditionalGroup.Id))
                    .ToHashSet();

                // Set difference in both directions. For example, new {A,B,C} and existing {B,D}
                // give agentsToAdd {A,C} and toRemove {D}, while B is left untouched.
                var agentsToAdd = newAgentIds
                    .Except(existingAgentIds);

                var toRemove = existingAgentIds
                    .Where(x => !newAgentIds.Contains(x))
                    .ToList();

                /// add new agentrelation
                foreach (var agentId in agentsToAdd)
                {
                    var agentRelation = new AgentRelation
                    {
                        Id = Guid.NewGuid(),
                        AgentConditionalGroupId = agentConditionalGroup.Id,
                        AgentId = agentId
                    };

                    // Each new relation gets a fresh Guid and is staged on the context until the
                    // commit at the end.
                    await context.AgentRelationRepository.AddAsync(agentRelation);
                }
                ///remove missing entries
                if (toRemove.Count > 0)
                {
                    await context.AgentRelationRepository.RemoveAgentsFromConditionalGroup(agentConditionalGroup.Id, toRemove);
                }
                // The stored count is the number of rows the grid query returned for the group,
                // not the number of relations added.
                await UpdateAgentCount(context, agentConditionalGroup.Id, agents.Count);

            }

            // The commit runs once after all groups of this horizon are processed, so their staged
            // additions are saved together.
            await context.CommitAsync();
        }

        private async Task UpdateAgentCount(DAOContext context,Guid agentGroupId, int count)
        {

            await context.AgentConditionalGroupRepository.UpdateAgentConditionalGroupAgentCount(agentGroupId, count);
        }

    }
}
