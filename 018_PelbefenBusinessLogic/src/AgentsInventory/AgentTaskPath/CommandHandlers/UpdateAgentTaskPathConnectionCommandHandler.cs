/*
 * Updates only the condition of one path node connection. It bypasses the base update mapping and
 * makes a single repository call.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskPath.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.AgentTaskPath.CommandHandlers
{
    public class UpdateAgentTaskPathConnectionCommandHandler(DAOContext context, IMapper mapper)
        : UpdateCommandHandler<UpdateAgentTaskPathConnectionCommand, AgentTaskPathNodeConnection>(context,
            mapper)
    {
        protected override ICRUDDAORepository<AgentTaskPathNodeConnection>
            GetCRUDDAORepository() => _context.AgentTaskPathNodeConnectionRepository;

        public override async Task<ICommandResult> Handle(UpdateAgentTaskPathConnectionCommand request, CancellationToken cancellationToken)
        {
            // Only Condition changes. This handler calls no CommitAsync, so saving the change
            // rests on UpdateConditionAsync.
            await _context.AgentTaskPathNodeConnectionRepository.UpdateConditionAsync(request.Id, request.Condition);
            // The request id is returned as given, without checking that a connection with that id
            // exists.
            return new CommandResult(request.Id);
        }
    }
}
