/*
 * Deletes mobile device policies through the generic delete command handler, which runs the whole
 * delete flow. This class overrides only GetCRUDDAORepository. Behaviour for an unknown id
 * therefore comes from DeleteCommandHandler.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDevicePasswordPolicy.Commands;
using System.Security.Claims;

namespace Pelbefen.BusinessLogic.AgentsInventory.MobileAgents.MobileDevicePolicy.CommandHandlers;

public class DeleteMobileDevicePolicyCommandHandler : DeleteCommandHandler<DeleteMobileDevicePolicyCommand, Domain.Entities.AgentsInventory.Mobile.MobileDevicePolicy>
{
    /// <summary>
    /// Inits the specified context.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="mapper">The mapper.</param>
    public DeleteMobileDevicePolicyCommandHandler(DAOContext context, IMapper mapper)
      : base(context, mapper)
    { }
    /// <summary>
    /// Gets the crud dao repository.
    /// </summary>
    /// <returns></returns>
    protected override ICRUDDAORepository<Domain.Entities.AgentsInventory.Mobile.MobileDevicePolicy> GetCRUDDAORepository()
    {
        // Returning the policy repository makes the base handler delete policy entities, not
        // agent-policy relations.
        return _context.MobileDevicePolicyRepository;
    }
}
