/*
 * Removes the link between an agent and a mobile device policy. Handle asks the relation
 * repository for relations that match both the agent id and the policy id. It removes the first
 * match by that match's own id, then commits. When nothing matches, it neither removes nor
 * commits. In both cases it returns the agent id, so sending the command a second time still
 * returns the same id.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory.Mobile;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDevicePolicy.Commands;
using System.Security.Claims;

namespace Pelbefen.BusinessLogic.AgentsInventory.MobileAgents.MobileDevicePolicy.CommandHandlers;

public class RemoveAssigmentPolicyToAgentCommandHandler : DeleteCommandHandler<RemoveAssigmentPolicyToAgentCommand, MobileDevicePolicyRelation>
{
    /// <summary>
    /// Inits the specified context.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="mapper">The mapper.</param>
    public RemoveAssigmentPolicyToAgentCommandHandler(DAOContext context, IMapper mapper)
      : base(context, mapper)
    { }
    /// <summary>
    /// Gets the crud dao repository.
    /// </summary>
    /// <returns></returns>
    protected override ICRUDDAORepository<MobileDevicePolicyRelation> GetCRUDDAORepository()
    {
        return _context.MobileDevicePolicyRelationRepository;
    }

    public override async Task<Web.DTO.Common.Commands.ICommandResult> Handle(RemoveAssigmentPolicyToAgentCommand request, CancellationToken cancellationToken)
    {
        // The result depends only on the request, so it is the same whether or not a relation is
        // found.
        var result = new CommandResult(request.AgentId);

        // Only the first matching relation is taken, so if several relations link the same agent
        // and policy, the others remain.
        var agentHardwareScanRelationByts = (await _context.MobileDevicePolicyRelationRepository.GetAgentRelation(request.AgentId, request.MobileDevicePolicyId)).Data.FirstOrDefault();
        if (agentHardwareScanRelationByts != null)
        {
            await _context.MobileDevicePolicyRelationRepository.RemoveAsync(agentHardwareScanRelationByts.Id);
            // The commit runs only when something was removed.
            await _context.CommitAsync();
        }

        return result;
    }
}
