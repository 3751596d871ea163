/*
 * Lists Android agents. The base list handler is wired to the agent repository, but Handle is
 * overridden to call that repository's Android-specific query with the whole request and wrap its
 * result.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.QueryHandlers
{
    public class GetAndroidAgentListQueryHandler(DAOContext context, IMapper mapper) :
        GetListQueryHandler<GetAndroidAgentListQuery, Agent>(context, mapper),
        IRequestHandler<GetAndroidAgentListQuery, ICommandResult>
    {
        /// <summary>
        /// Supplies the base handler with the agent repository; the overridden Handle does not go
        /// through this method.
        /// </summary>
        protected override IReadDAORepository<Agent> GetReadDAORepository()
        {
            return _context.AgentRepository;
        }

        public override async Task<ICommandResult> Handle(GetAndroidAgentListQuery request, CancellationToken cancellationToken)
        {
            var androidAgentList = await _context.AgentRepository.GetAndroidAgentList(request);
            return new CommandResult(androidAgentList);
        }
    }
}
