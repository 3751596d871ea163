/*
 * Answers the list query for agent task definitions through the shared list handler.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskDefinition.Queries;

namespace Pelbefen.BusinessLogic.AgentsInventory.AgentTaskDefinitions.Queries
{
    public class GetAgentTaskDefinitionListQueryHandler(DAOContext context, IMapper mapper)
        : GetListQueryHandler<GetAgentTaskDefinitionListQuery, AgentTaskDefinition>(context, mapper)
    {
        /// <summary>
        /// The base GetListQueryHandler reads through whichever repository this override returns.
        /// </summary>
        protected override IReadDAORepository<AgentTaskDefinition> GetReadDAORepository() =>
            _context.AgentTaskDefinitionRepository;
    }
}
