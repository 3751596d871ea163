/*
 * Plugs agent conditional groups into the shared create handler. The context and mapper go
 * straight to the base constructor, and the only type-specific step is naming the repository.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Web.DTO.Core.AgentConditionalGroup.Commands;

namespace Pelbefen.BusinessLogic.Core.AgentConditionalGroup.CommandHandlers
{
    public class CreateAgentConditionalGroupCommandHandler : CreateCommandHandler<CreateAgentConditionalGroupCommand, Domain.Entities.AccessLevels.AgentConditionalGroup>
    {
        public CreateAgentConditionalGroupCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Returns the context's agent conditional group repository, which is what the base class
        /// receives for this entity type.
        /// </summary>
        protected override ICRUDDAORepository<Domain.Entities.AccessLevels.AgentConditionalGroup> GetCRUDDAORepository()
        {
            return _context.AgentConditionalGroupRepository;
        }
    }
}
