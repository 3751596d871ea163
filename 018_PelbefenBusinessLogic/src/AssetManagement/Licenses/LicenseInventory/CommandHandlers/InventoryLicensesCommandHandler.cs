/*
 * Creates license inventory records by handing the whole request to
 * InventoryLicensesService.Inventory. The service is built from the shared DAO context and the
 * service provider, and whatever it returns is wrapped in a command result.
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

public class InventoryLicensesCommandHandler : CreateCommandHandler<InventoryLicensesCommand, Domain.Entities.Licenses.LicenseInventory>
{
    public InventoryLicensesCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider) : base(context, mapper, serviceProvider)
    {
    }

    protected override ICRUDDAORepository<Domain.Entities.Licenses.LicenseInventory> GetCRUDDAORepository()
    {
        return _context.LicenseInventoryRepository;
    }

    public override async Task<ICommandResult> Handle(InventoryLicensesCommand request, CancellationToken cancellationToken)
    {
        var inventoryService = new InventoryLicensesService(_context, serviceProvider);
        // Exceptions from the service are not caught here and propagate to the caller. The assign
        // and update handlers, by contrast, turn exceptions into error results.
        var result = await inventoryService.Inventory(request);
        return new CommandResult(result);
    }
}
