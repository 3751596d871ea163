/*
 * Creates a warehouse inventory location by stamping the creation time and the calling user onto
 * the command, then passing it to the inherited create handler.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Warehouses;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Warehouse.Commands;

namespace Pelbefen.BusinessLogic.Warehouses.CommandHandlers;

public class CreateWarehouseInventoryLocationCommandHandler(DAOContext context, ICallingUserService callingUserService, IMapper mapper) : CreateCommandHandler<CreateWarehouseInventoryLocationCommand, WarehouseInventoryLocation>(context, mapper)
{
    private readonly ICallingUserService callingUserService = callingUserService;

    protected override ICRUDDAORepository<WarehouseInventoryLocation> GetCRUDDAORepository()
    {
        return _context.WarehouseInventoryLocationRepository;
    }

    public override async Task<ICommandResult> Handle(CreateWarehouseInventoryLocationCommand request, CancellationToken cancellationToken)
    {
        // The stamps go on the request rather than on an entity, so they must be set before
        // base.Handle receives it.
        request.CreatedDate = DateTime.Now;
        request.CreatedByUserId = callingUserService.IdentityId;
        // The base handler's result is returned unchanged.
        return await base.Handle(request, cancellationToken);
    }
}
