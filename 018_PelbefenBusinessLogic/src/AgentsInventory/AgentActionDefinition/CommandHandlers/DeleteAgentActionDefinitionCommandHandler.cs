/*
 * Handles the delete command for agent action definitions. It gives the DeleteCommandHandler base
 * the context's repository, and it overrides Handle to remove the entity by id itself.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.AgentActionDefinition.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.AgentActionDefinition.CommandHandlers
{
    public class DeleteAgentActionDefinitionCommandHandler(DAOContext context, IMapper mapper) : DeleteCommandHandler<DeleteAgentActionDefinitionCommand, Domain.Entities.AgentsInventory.AgentActionDefinition>(context, mapper)
    {
        protected override ICRUDDAORepository<Domain.Entities.AgentsInventory.AgentActionDefinition> GetCRUDDAORepository()
        {
            return _context.AgentActionDefinitionRepository;
        }

        /// <summary>
        /// Replaces the base Handle. The repository call is awaited before the result is built, so
        /// the id is returned only after RemoveAsync completes. The cancellation token is not
        /// passed on.
        /// </summary>
        public override async Task<ICommandResult> Handle(DeleteAgentActionDefinitionCommand request, CancellationToken cancellationToken)
        {
            await _context.AgentActionDefinitionRepository.RemoveAsync(request.Id);
            // The result carries the same id the caller sent in.
            return new CommandResult(request.Id);
        }
    }
}
