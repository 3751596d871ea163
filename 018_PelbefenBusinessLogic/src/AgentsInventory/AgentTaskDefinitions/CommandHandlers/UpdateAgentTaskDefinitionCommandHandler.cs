/*
 * Handles the update command for agent task definitions, giving the UpdateCommandHandler base the
 * context's AgentTaskDefinitionRepository.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskDefinition.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.AgentTaskDefinitions.CommandHandlers
{
    public class UpdateAgentTaskDefinitionCommandHandler(DAOContext context, IMapper mapper) : UpdateCommandHandler<UpdateAgentTaskDefinitionCommand, AgentTaskDefinition>(context, mapper)
    {
        /// <summary>
        /// The entity type is named directly through the imported domain namespace, not fully
        /// qualified as in the action definition handlers.
        /// </summary>
        protected override ICRUDDAORepository<AgentTaskDefinition> GetCRUDDAORepository()
        {
            return _context.AgentTaskDefinitionRepository;
        }
    }
}
