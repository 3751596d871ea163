/*
 * Plugs agent conditional groups into the shared delete handler. The context, mapper and service
 * provider all go straight to the base constructor, and this class adds only the repository
 * choice.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Web.DTO.Core.AgentConditionalGroup.Commands;

namespace Pelbefen.BusinessLogic.Core.AgentConditionalGroup.CommandHandlers
{
    /// <summary>
    /// The entity is named by its full Domain path because, inside this namespace, the bare name
    /// AgentConditionalGroup resolves to the namespace itself.
    /// </summary>
    public class DeleteAgentConditionalGroupCommandHandler : DeleteCommandHandler<DeleteAgentConditionalGroupCommand, Domain.Entities.AccessLevels.AgentConditionalGroup>
    {
        public DeleteAgentConditionalGroupCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider) : base(context, mapper, serviceProvider)
        {
        }

        protected override ICRUDDAORepository<Domain.Entities.AccessLevels.AgentConditionalGroup> GetCRUDDAORepository()
        {
            return _context.AgentConditionalGroupRepository;
        }
    }
}
