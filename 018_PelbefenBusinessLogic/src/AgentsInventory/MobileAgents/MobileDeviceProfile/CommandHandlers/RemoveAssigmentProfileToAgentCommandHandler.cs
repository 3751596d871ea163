/*
 * Removes the link between an agent and a mobile device profile. Handle looks up relations that
 * match both the agent id and the profile id. It removes the first match by that match's own id,
 * then commits. A missing relation is not an error: nothing is removed or committed. The agent id
 * is returned in both cases, so a second identical command is harmless.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AgentsInventory.Mobile;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDeviceProfile.Commands;
using System.Security.Claims;

namespace Pelbefen.BusinessLogic.AgentsInventory.MobileAgents.MobileDeviceProfile.CommandHandlers;

public class RemoveAssigmentProfileToAgentCommandHandler : DeleteCommandHandler<RemoveAssigmentProfileToAgentCommand, MobileDeviceProfileRelation>
{
    /// <summary>
    /// Inits the specified context.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="mapper">The mapper.</param>
    public RemoveAssigmentProfileToAgentCommandHandler(DAOContext context, IMapper mapper)
      : base(context, mapper)
    { }
    /// <summary>
    /// Gets the crud dao repository.
    /// </summary>
    /// <returns></returns>
    protected override DataAccess.Core.Repositories.Common.ICRUDDAORepository<MobileDeviceProfileRelation> GetCRUDDAORepository()
    {
        return _context.MobileDeviceProfileRelationRepository;
    }

    public override async Task<Web.DTO.Common.Commands.ICommandResult> Handle(RemoveAssigmentProfileToAgentCommand request, CancellationToken cancellationToken)
    {
        // Built from the request before the lookup, so the result never reflects whether a
        // relation was found.
        var result = new CommandResult(request.AgentId);

        // FirstOrDefault keeps one relation, so any duplicate relations for the same agent and
        // profile survive this call.
        var agentHardwareScanRelationByts = (await _context.MobileDeviceProfileRelationRepository.GetAgentRelation(request.AgentId, request.MobileDeviceProfileId)).Data.FirstOrDefault();
        if (agentHardwareScanRelationByts != null)
        {
            await _context.MobileDeviceProfileRelationRepository.RemoveAsync(agentHardwareScanRelationByts.Id);
            // The commit is skipped when there was nothing to remove.
            await _context.CommitAsync();
        }

        return result;
    }
}
