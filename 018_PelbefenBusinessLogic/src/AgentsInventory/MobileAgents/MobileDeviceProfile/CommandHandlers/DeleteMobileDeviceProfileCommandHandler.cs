/*
 * Deletes mobile device profiles through the generic delete command handler, which owns the whole
 * delete flow. Only the repository is supplied here. It acts on the profile entity itself, so it
 * does not remove agent-profile relations through the relation repository that the assignment
 * removal handler uses.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AgentsInventory.Mobile;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDeviceProfile.Commands;
using System.Security.Claims;

namespace Pelbefen.BusinessLogic.AgentsInventory.MobileAgents.MobileDeviceProfile.CommandHandlers;

public class DeleteMobileDeviceProfileCommandHandler : DeleteCommandHandler<DeleteMobileDeviceProfileCommand, Domain.Entities.AgentsInventory.Mobile.MobileDeviceProfile>
{
    /// <summary>
    /// Inits the specified context.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="mapper">The mapper.</param>
    public DeleteMobileDeviceProfileCommandHandler(DAOContext context, IMapper mapper)
      : base(context, mapper)
    { }
    /// <summary>
    /// Gets the crud dao repository.
    /// </summary>
    /// <returns></returns>
    protected override DataAccess.Core.Repositories.Common.ICRUDDAORepository<Domain.Entities.AgentsInventory.Mobile.MobileDeviceProfile> GetCRUDDAORepository()
    {
        // Returning the profile repository is what makes the base handler's delete apply to
        // profiles.
        return _context.MobileDeviceProfileRepository;
    }
}
