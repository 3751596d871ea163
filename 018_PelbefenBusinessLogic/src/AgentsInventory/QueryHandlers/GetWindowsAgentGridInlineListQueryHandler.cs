/*
 * Returns Windows agents for a grid, passing the calling user's desktop agent access levels and
 * the query to GetWindowsAgentListForGrid. The access levels come from UserConditionalGroupService
 * before the repository call. When the query's With list names HasConfigurationOverrides, one
 * FindAgentIds call finds which of the returned agents have configuration overrides, and each
 * row's flag is set from that list.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;
using Pelbefen.Web.DTO.AgentsInventory.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.QueryHandlers
{
    public class GetWindowsAgentGridInlineListQueryHandler :
        GetListQueryHandler<GetWindowsAgentGridInlineListQuery, Agent>,
        IRequestHandler<GetWindowsAgentGridInlineListQuery, ICommandResult>
    {
        private readonly UserConditionalGroupService _conditionalService;

        public GetWindowsAgentGridInlineListQueryHandler(DAOContext context, IMapper mapper, UserConditionalGroupService conditionalService) : base(context, mapper)
        {
            _conditionalService = conditionalService;
        }

        protected override IReadDAORepository<Agent> GetReadDAORepository()
        {
            return _context.AgentRepository;
        }

        public async override Task<ICommandResult> Handle(GetWindowsAgentGridInlineListQuery request, CancellationToken cancellationToken)
        {
            List<DesktopAgentDataAccessLevel> userDesktopAccessLevel = await _conditionalService.GetDesktopAgetDataAccessLevel();
            // Remove both tests for the marker and deletes its first occurrence before the
            // repository sees With; a null With or a missing entry gives false. Example: With =
            // [X, HasConfigurationOverrides] leaves [X] and sets the flag to true.
            bool withHasConfigurationOverrides = request.With?.Remove("HasConfigurationOverrides") ?? false;
            var result = await _context.AgentRepository.GetWindowsAgentListForGrid(request, userDesktopAccessLevel);
   
            if (withHasConfigurationOverrides)
            {
                // Only the ids in result.Data are looked up, so the query size follows the rows
                // returned, not the whole agent table.
                List<Guid> agentIds = result.Data.ConvertAll(x => x.Id);
                List<Guid> agentsWithOverrides = await _context.ConfigurationOverrides.FindAgentIds(agentIds);
                foreach (AgentGridInlineDto? agent in result.Data)
                {
                    // Example: returned ids [A, B, C] and overrides found for [B] set the flag
                    // false, true, false in that order.
                    agent.HasConfigurationOverrides = agentsWithOverrides.Any(id => id == agent.Id);
                }
            }

            return new CommandResult(result);
        }
    }
}
