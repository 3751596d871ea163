/*
 * Deletes an agent task definition through the shared delete handler, pointed at the task
 * definition repository.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskDefinition.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.AgentTaskDefinitions.CommandHandlers
{
    public class DeleteAgentTaskDefinitionCommandHandler(DAOContext context, IMapper mapper)
        : DeleteCommandHandler<DeleteAgentTaskDefinitionCommand, AgentTaskDefinition>(context, mapper)
    {
        /// <summary>
        /// The base DeleteCommandHandler works on whichever repository this override returns.
        /// </summary>
        protected override ICRUDDAORepository<AgentTaskDefinition> GetCRUDDAORepository() =>
            _context.AgentTaskDefinitionRepository;
    }
}
