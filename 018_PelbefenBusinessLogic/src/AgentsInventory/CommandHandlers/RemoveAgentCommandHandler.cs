/*
 * Removes an agent softly. The record is loaded, set inactive, stamped with the UTC removal time
 * and the calling identity, then edited and committed, rather than deleted through the base
 * DeleteCommandHandler.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.CommandHandlers
{
    public class RemoveAgentCommandHandler : DeleteCommandHandler<DeleteAgentCommand, Agent>
    {
        private readonly ICallingUserService _callingUserService;

        public RemoveAgentCommandHandler(DAOContext context, ICallingUserService callingUserService, IMapper mapper) : base(context, mapper)
        {
            _callingUserService = callingUserService;
        }

        protected override ICRUDDAORepository<Agent> GetCRUDDAORepository()
        {
            return _context.AgentRepository;
        }

        public override async Task<ICommandResult> Handle(DeleteAgentCommand request, CancellationToken cancellationToken)
        {
            var agent = (await _context.AgentRepository.GetAsync(request.Id)).Data.FirstOrDefault();
            agent.IsActive = false;
            // UTC time, unlike LastSeenDate in UpdateMobileDeviceTaskCommandHandler, which uses
            // local time.
            agent.RemovedDate = DateTime.UtcNow;
            // Uses the caller's IdentityId, whereas LiquidateAgentCommandHandler records UserId
            // from the same service type.
            agent.RemovedById = _callingUserService.IdentityId;
            await _context.AgentRepository.EditAsync(agent);
            // CommitAsync follows EditAsync, so the flag change and both removal stamps are
            // committed together.
            await _context.CommitAsync();
            return new CommandResult(request.Id);
        }
    }
}
