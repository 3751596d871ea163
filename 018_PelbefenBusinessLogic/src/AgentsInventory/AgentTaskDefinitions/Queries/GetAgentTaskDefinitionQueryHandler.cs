/*
 * Answers the single-item query for an agent task definition through the shared query handler.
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
    public class GetAgentTaskDefinitionQueryHandler(DAOContext context, IMapper mapper) 
        : GetQueryHandler<GetAgentTaskDefinitionQuery, AgentTaskDefinition>(context, mapper)
    {
        /// <summary>
        /// The base GetQueryHandler reads through whichever repository this override returns.
        /// </summary>
        protected override IReadDAORepository<AgentTaskDefinition> GetReadDAORepository() =>
            _context.AgentTaskDefinitionRepository;
    }
}
