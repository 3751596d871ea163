/*
 * Records a mobile agent's Wi-Fi SSID through a dedicated repository method that takes the agent
 * id and the SSID. It does not load and edit the agent entity. Handle does not commit the context
 * itself, so whether the change is saved depends on EditWiFiSSID.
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

public class UpdateMobileDeviceWiFiSSIDCommandHandler : UpdateCommandHandler<UpdateMobileDeviceWiFiSSIDCommand, Domain.Entities.AgentsInventory.Agent>
{
    /// <summary>
    /// Inits the specified context.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="mapper">The mapper.</param>
    public UpdateMobileDeviceWiFiSSIDCommandHandler(DAOContext context, IMapper mapper)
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

    public override async Task<ICommandResult> Handle(UpdateMobileDeviceWiFiSSIDCommand request, CancellationToken cancellationToken)
    {
        await _context.AgentRepository.EditWiFiSSID(request.AgentId, request.SSID);

        // The id is echoed from the request rather than read from a loaded entity, so it is
        // returned without the handler itself checking that the agent exists.
        return new CommandResult(request.AgentId);
    }
}
