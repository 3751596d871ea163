/*
 * Plugs agent conditional groups into the shared update handler. It passes the context and mapper
 * to the base and supplies only the repository override.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Web.DTO.Core.AgentConditionalGroup.Commands;

namespace Pelbefen.BusinessLogic.Core.AgentConditionalGroup.CommandHandlers
{
    public class UpdateAgentConditionalGroupCommandHandler : UpdateCommandHandler<UpdateAgentConditionalGroupCommand, Domain.Entities.AccessLevels.AgentConditionalGroup>
    {
        public UpdateAgentConditionalGroupCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Uses the same context property as the create and delete handlers, so all three work
        /// through one repository.
        /// </summary>
        protected override ICRUDDAORepository<Domain.Entities.AccessLevels.AgentConditionalGroup> GetCRUDDAORepository()
        {
            return _context.AgentConditionalGroupRepository;
        }
    }
}
