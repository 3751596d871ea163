/*
 * Answers the inline list query for agent action definitions through the GetListQueryHandler base,
 * giving it the context's AgentActionDefinitionRepository as a read repository. The class is also
 * declared as a MediatR IRequestHandler for that query, returning ICommandResult.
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
    public class GetAgentActionDefinitionInlineListQueryHandler(DAOContext context, IMapper mapper) : GetListQueryHandler<GetAgentActionDefinitionInlineListQuery, Domain.Entities.AgentsInventory.AgentActionDefinition>(context, mapper), IRequestHandler<GetAgentActionDefinitionInlineListQuery, ICommandResult>
    {
        /// <summary>
        /// Only read access is needed, so the repository is exposed through IReadDAORepository.
        /// </summary>
        protected override IReadDAORepository<Domain.Entities.AgentsInventory.AgentActionDefinition> GetReadDAORepository()
        {
            return _context.AgentActionDefinitionRepository;
        }
    }
}
