/*
 * Assigns a mobile device policy to an agent. Handle builds an AssignMobileDevicePolicyAction from
 * the agent id, a parameters object that carries the policy id, and the handler's own data
 * context, then runs it. The action type comes from the help desk rule actions namespace. Handle
 * does not write the relation through the repository named by the override, and it does not
 * commit. It returns the agent id from the request.
 */
using AutoMapper;
using Microsoft.Extensions.Caching.Memory;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory.Mobile;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDevicePolicy.Commands;
using System.Security.Claims;

namespace Pelbefen.BusinessLogic.AgentsInventory.MobileAgents.MobileDevicePolicy.CommandHandlers;

public class AssignMobileDevicePolicyToAgentCommandHandler : CreateCommandHandler<AssignMobileDevicePolicyToAgentCommand, MobileDevicePolicyRelation>
{
    /// <summary>
    /// Inits the specified context.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="mapper">The mapper.</param>
    public AssignMobileDevicePolicyToAgentCommandHandler(DAOContext context, IMapper mapper)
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

    public override async Task<Web.DTO.Common.Commands.ICommandResult> Handle(AssignMobileDevicePolicyToAgentCommand request, CancellationToken cancellationToken)
    {
        // The handler's own context is passed in, so the action works on the same context instance
        // as the rest of this request.
        AssignMobileDevicePolicyAction action = new AssignMobileDevicePolicyAction(request.AgentId, new AssignMobileDevicePolicyActionParams()
        {
            PolicyId = request.MobileDevicePolicyId
        }, _context);
        // The action is awaited so that a failure surfaces before the agent id is returned.
        await action.DoActionAsync();
        return new CommandResult(request.AgentId);
    }
}
