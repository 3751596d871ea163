/*
 * Answers the single agent action definition query through the GetQueryHandler base, with the
 * context's AgentActionDefinitionRepository as its read source. The explicit MediatR
 * IRequestHandler declaration ties the query type to an ICommandResult response.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.AgentActionDefinition.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.AgentActionDefinition.QueryHandlers
{
    public class GetAgentActionDefinitionQueryHandler(DAOContext context, IMapper mapper) : GetQueryHandler<GetAgentActionDefinitionQuery, Domain.Entities.AgentsInventory.AgentActionDefinition>(context, mapper), IRequestHandler<GetAgentActionDefinitionQuery, ICommandResult>
    {
        /// <summary>
        /// The same context property backs the create, update and delete handlers, here typed as a
        /// read repository.
        /// </summary>
        protected override IReadDAORepository<Domain.Entities.AgentsInventory.AgentActionDefinition> GetReadDAORepository()
        {
            return _context.AgentActionDefinitionRepository;
        }
    }
}
