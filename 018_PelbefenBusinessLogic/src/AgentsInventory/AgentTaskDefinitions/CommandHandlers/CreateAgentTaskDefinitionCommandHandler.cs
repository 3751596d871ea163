/*
 * Creates an agent task definition from a create command, then records its targets and, in most
 * cases, a scheduled run. Handle maps the request, gives it a new id and the context's DralaDexId,
 * adds it, and picks a helper by the request's Type. Each helper first commits the pending
 * definition and stops early if that commit reports zero changes. HandleTask expands
 * organizational structures and conditional groups into individual agent targets and always
 * schedules a run. HandlePolicy stores each structure, group and agent as its own target and
 * schedules only when no scheduler definition is linked.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Shared;
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskDefinition.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.AgentTaskDefinitions.CommandHandlers
{
    public class CreateAgentTaskDefinitionCommandHandler(DAOContext context, IMapper mapper)
        : CreateCommandHandler<CreateAgentTaskDefinitionCommand, AgentTaskDefinition>(context, mapper)
    {
        protected override ICRUDDAORepository<AgentTaskDefinition> GetCRUDDAORepository() =>
            _context.AgentTaskDefinitionRepository;

        public override async Task<ICommandResult> Handle(CreateAgentTaskDefinitionCommand request,
            CancellationToken cancellationToken)
        {
            // AutoMapper copies the command's fields onto a new entity, and the next lines then
            // overwrite the id and DralaDexId.
            var dao = mapper.Map<AgentTaskDefinition>(request);
            // The id is set before the helpers run, so every target and scheduled row built there
            // can reference it.
            dao.Id = Guid.NewGuid();
            // The definition is tied to the context's DralaDexId and not to any value from
            // the request.
            dao.DralaDexId = _context.DralaDexId;
            // The add stays pending here, and only the first CommitAsync inside a helper saves it.
            await GetCRUDDAORepository().AddAsync(dao);

            // If Type is neither Task nor Policy, no branch runs and Handle never calls
            // CommitAsync.
            switch (request.Type)
            {
                case AgentTaskDefinitionType.Task:
                    await HandleTask(dao, request);
                    break;
                case AgentTaskDefinitionType.Policy:
                    await HandlePolicy(dao, request);
                    break;
            }

            // The new id is returned even when a helper stopped early after a zero-change commit.
            return new CommandResult(dao.Id);
        }

        /// <summary>
        /// Turns every source into individual agent targets, so later changes to a structure or
        /// group do not change this task's target list.
        /// </summary>
        private async Task HandleTask(AgentTaskDefinition dao, CreateAgentTaskDefinitionCommand request)
        {
            // Create TaskTargets from agents id
            var agentIds = request.AgentIds.ToHashSet();
            // Saves the definition added in Handle before any target is built. A return of 0 ends
            // the method with no targets and no schedule.
            if (await _context.CommitAsync() == 0)
                return;

            // Get all agents for an organization structure id
            if (request.OrganizationalStructureIds.Any())
                foreach (var orgaId in request.OrganizationalStructureIds)
                    agentIds.UnionWith(
                        await _context.AgentRepository.GetWindowsAgentIdsByOrganizationalStructureId(orgaId));
            // Get all agents for an agent conditional group id
            if (request.AgentConditionalGroupIds.Any())
                foreach (var caId in request.AgentConditionalGroupIds)
                    agentIds.UnionWith(
                        await _context.AgentRelationRepository.GetAgentIdsForAgentConditionalGroup(caId));

            // The set removes duplicate agents across all sources. For example, AgentIds [a, b]
            // plus a structure returning [b, c] gives {a, b, c}, which makes three targets.
            foreach (var agentId in agentIds)
            {
                var target = new AgentTaskDefinitionTarget
                {
                    Id = Guid.NewGuid(),
                    AgentTaskDefinitionId = dao.Id,
                    AgentId = agentId
                };
                await _context.AgentTaskDefinitionTargetRepository.AddAsync(target);
            }

            // Each task gets exactly one scheduled entry, created with local DateTime.Now and the
            // request's execution date.
            var taskScheduled = new AgentTaskScheduled
            {
                Id = Guid.NewGuid(),
                AgentTaskDefinitionId = dao.Id,
                CreateDate = DateTime.Now,
                ScheduledExecutionDate = request.ScheduledExecutionDate,
                Status = AgentTaskScheduledStatus.Scheduled
            };
            await _context.AgentTaskScheduledRepository.AddAsync(taskScheduled);
            // Saves the targets and the scheduled entry together.
            await _context.CommitAsync();
        }

        /// <summary>
        /// Keeps structures and conditional groups as their own targets instead of expanding them
        /// into agents. Only AgentIds are deduplicated, because they alone pass through a HashSet.
        /// </summary>
        private async Task HandlePolicy(AgentTaskDefinition dao, CreateAgentTaskDefinitionCommand request)
        {
            // Create TaskTargets from agents id
            var agentIds = request.AgentIds.ToHashSet();
            // As in HandleTask, a zero-change commit of the definition leaves the policy with no
            // targets.
            if (await _context.CommitAsync() == 0)
                return;

            // Create TaskTargets from organizational structure
            if (request.OrganizationalStructureIds.Any())
                foreach (var osId in request.OrganizationalStructureIds)
                {
                    // This target sets only OrganizationalStructureId. A repeated structure id in
                    // the request gives two targets.
                    var target = new AgentTaskDefinitionTarget
                    {
                        Id = Guid.NewGuid(),
                        AgentTaskDefinitionId = dao.Id,
                        OrganizationalStructureId = osId
                    };
                    await _context.AgentTaskDefinitionTargetRepository.AddAsync(target);
                }

            // Create TaskTargets from agent conditional groups
            if (request.AgentConditionalGroupIds.Any())
                foreach (var caId in request.AgentConditionalGroupIds)
                {
                    // This target sets only AgentConditionalGroupId, and repeated group ids are
                    // not collapsed.
                    var target = new AgentTaskDefinitionTarget
                    {
                        Id = Guid.NewGuid(),
                        AgentTaskDefinitionId = dao.Id,
                        AgentConditionalGroupId = caId
                    };
                    await _context.AgentTaskDefinitionTargetRepository.AddAsync(target);
                }

            // Agent targets come from the deduplicated set, so an agent listed twice gets one
            // target.
            foreach (var agentId in agentIds)
            {
                var target = new AgentTaskDefinitionTarget
                {
                    Id = Guid.NewGuid(),
                    AgentTaskDefinitionId = dao.Id,
                    AgentId = agentId
                };
                await _context.AgentTaskDefinitionTargetRepository.AddAsync(target);
            }

            // If the policy is directly jumped to the scheduler we need to schedule it now
            if (!request.TaskSchedulerDefinitionId.HasValue)
            {
                var taskScheduled = new AgentTaskScheduled
                {
                    Id = Guid.NewGuid(),
                    AgentTaskDefinitionId = dao.Id,
                    CreateDate = DateTime.Now,
                    ScheduledExecutionDate = request.ScheduledExecutionDate,
                    Status = AgentTaskScheduledStatus.Scheduled
                };

                await _context.AgentTaskScheduledRepository.AddAsync(taskScheduled);
            }

            // Saves all policy targets and, if one was added, the scheduled entry in one commit.
            await _context.CommitAsync();
        }
    }
}
