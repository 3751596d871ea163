/*
 * Handles the update command for agent action definitions by handing the context's
 * AgentActionDefinitionRepository to the UpdateCommandHandler base, which receives the context and
 * mapper from the primary constructor.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.AgentActionDefinition.Queries;
using Pelbefen.Web.DTO.AgentsInventory.AgentActionDefinition.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.AgentActionDefinition.CommandHandlers
{
    public class UpdateAgentActionDefinitionCommandHandler(DAOContext context, IMapper mapper) : UpdateCommandHandler<UpdateAgentActionDefinitionCommand, Domain.Entities.AgentsInventory.AgentActionDefinition>(context, mapper)
    {
        /// <summary>
        /// Overrides the base's repository hook with the CRUD repository for agent action
        /// definitions.
        /// </summary>
        protected override ICRUDDAORepository<Domain.Entities.AgentsInventory.AgentActionDefinition> GetCRUDDAORepository()
        {
            return _context.AgentActionDefinitionRepository;
        }
    }
}
