/*
 * Creates a mobile device backup by handing the whole request to an injected Android agent
 * communication service and wrapping whatever AddBackup returns in a command result. The base
 * create handler receives the context, mapper and service provider. The repository override points
 * it at the backup repository. Handle never touches that repository or commits the context itself,
 * so any saving is up to the service.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.AgentsInventory;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Domain.Entities.AgentsInventory.Mobile;
using Pelbefen.Web.DTO.AgentsInventory.Commands;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using System.Security.Claims;

namespace Pelbefen.BusinessLogic.AgentsInventory.MobileAgents.CommandHandlers;

public class CreateMobileDeviceBackupCommandHandler : CreateCommandHandler<CreateMobileDeviceBackupCommand, MobileDeviceBackup>
{
    /// <summary>
    /// Set once in the constructor and read only by Handle.
    /// </summary>
    private readonly AndroidAgentCommunicationService agentCommunicationService;
    /// <summary>
    /// Inits the specified context.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="mapper">The mapper.</param>
    /// <param name="serviceProvider">The service provider.</param>
    public CreateMobileDeviceBackupCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider
        , AndroidAgentCommunicationService agentCommunicationService)
      : base(context, mapper, serviceProvider)
    {
        this.agentCommunicationService = agentCommunicationService;
    }

    /// <summary>
    /// Gets the crud dao repository.
    /// </summary>
    /// <returns></returns>
    protected override ICRUDDAORepository<MobileDeviceBackup> GetCRUDDAORepository()
    {
        return _context.MobileDeviceBackupRepository;
    }


    public override async Task<ICommandResult> Handle(CreateMobileDeviceBackupCommand request, CancellationToken cancellationToken)
    {
        // AddBackup is awaited before the result is built, so an exception from it leaves Handle
        // without producing a result.
        return new CommandResult(await agentCommunicationService.AddBackup(request));
    }


}
