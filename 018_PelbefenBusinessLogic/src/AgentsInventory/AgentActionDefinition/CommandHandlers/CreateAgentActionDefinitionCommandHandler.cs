/*
 * Handles the create command for agent action definitions by plugging the context's
 * AgentActionDefinitionRepository into the shared CreateCommandHandler base, which receives the
 * same context and mapper from the primary constructor.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.AgentsInventory.AgentActionDefinition.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.AgentActionDefinition.CommandHandlers
{
    public class CreateAgentActionDefinitionCommandHandler(DAOContext context, IMapper mapper) : CreateCommandHandler<CreateAgentActionDefinitionCommand, Domain.Entities.AgentsInventory.AgentActionDefinition>(context, mapper)
    {
        /// <summary>
        /// Overrides the base's repository hook, so the base works on the agent action definition
        /// store.
        /// </summary>
        protected override ICRUDDAORepository<Domain.Entities.AgentsInventory.AgentActionDefinition> GetCRUDDAORepository()
        {
            return _context.AgentActionDefinitionRepository;
        }
    }
}
