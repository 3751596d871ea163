/*
 * Deletes a license inventory entry through InventoryLicensesService.Remove rather than through
 * the base DeleteCommandHandler's Handle, and returns the requested id as the result data.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.AssetManagement;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.CMDB.Licenses.LicenseInventory.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AssetManagement.Licenses.LicenseInventory.CommandHandlers;

public class RemoveLicenseInventoryCommandHandler : DeleteCommandHandler<RemoveLicenseInventoryCommand, Domain.Entities.Licenses.LicenseInventory>
{
    public RemoveLicenseInventoryCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider) : base(context, mapper, serviceProvider)
    {
    }

    protected override ICRUDDAORepository<Domain.Entities.Licenses.LicenseInventory> GetCRUDDAORepository()
    {
        return _context.LicenseInventoryRepository;
    }

    public override async Task<ICommandResult> Handle(RemoveLicenseInventoryCommand request, CancellationToken cancellationToken)
    {
        var inventoryService = new InventoryLicensesService(_context, serviceProvider);
        // No existence check or exception handling happens here. The id is echoed back once Remove
        // completes, and any failure inside Remove propagates to the caller.
        await inventoryService.Remove(request.Id);

        return new CommandResult(request.Id);
    }
}
