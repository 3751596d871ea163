/*
 * Stores a new FCM token on an agent record. Handle loads the agent by id, overwrites its token,
 * marks it edited and commits. It then returns the agent's id. The repository override names the
 * agent repository, and Handle reaches that same repository directly through the context.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using System.Security.Claims;

namespace Pelbefen.BusinessLogic.AgentsInventory.MobileAgents.CommandHandlers;

public class UpdateMobileDeviceFCMTokenCommandHandler : UpdateCommandHandler<UpdateMobileDeviceFCMTokenCommand, Domain.Entities.AgentsInventory.Agent>
{
    /// <summary>
    /// Inits the specified context.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="mapper">The mapper.</param>
    public UpdateMobileDeviceFCMTokenCommandHandler(DAOContext context, IMapper mapper)
      : base(context, mapper)
    { }
    /// <summary>
    /// Gets the crud dao repository.
    /// </summary>
    /// <returns></returns>
    protected override ICRUDDAORepository<Domain.Entities.AgentsInventory.Agent> GetCRUDDAORepository()
    {
        return _context.AgentRepository;
    }

    public override async Task<ICommandResult> Handle(UpdateMobileDeviceFCMTokenCommand request, CancellationToken cancellationToken)
    {
        // The lookup returns a result set, and the first entry is taken as the agent for this id.
        Agent agent = (await _context.AgentRepository.GetAsync(request.AgentId)).Data.FirstOrDefault();

        agent.FCMToken = request.Token;
        await _context.AgentRepository.EditAsync(agent);
        // The commit runs after the edit, so the changed token is part of the saved state before
        // the id is returned.
        await _context.CommitAsync();

        // The id comes from the loaded entity rather than the request.
        return new CommandResult(agent.Id);
    }
}
