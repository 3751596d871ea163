/*
 * Marks a warehouse inventory location as removed. The stored row is looked up by id, the
 * command's removal time and user are mapped onto it, and it is saved through an edit and a
 * commit. Unlike the document handler, no removal flags are checked, so a location can be stamped
 * again.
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

public class DeleteWarehouseInventoryLocationCommandHandler(DAOContext context, ICallingUserService callingUserService, IMapper mapper) : DeleteCommandHandler<DeleteWarehouseInventoryLocationCommand, WarehouseInventoryLocation>(context, mapper)
{
    private readonly ICallingUserService callingUserService = callingUserService;

    protected override ICRUDDAORepository<WarehouseInventoryLocation> GetCRUDDAORepository()
    {
        return _context.WarehouseInventoryLocationRepository;
    }

    public override async Task<ICommandResult> Handle(DeleteWarehouseInventoryLocationCommand request, CancellationToken cancellationToken)
    {
        var dao = await GetCRUDDAORepository().GetAsync(request.Id);

        // A missing row returns the empty lookup in the result and writes nothing.
        if (dao.Data.Count == 0)
        {
            return new CommandResult(dao);
        }
        var dbData = dao.Data[0];
        request.RemovedDate = DateTime.Now;
        request.RemovedByUserId = callingUserService.IdentityId;
        // The stamps reach the entity only through this mapping, so they must be set on the
        // request first.
        mapper.Map(request, dbData);
        await GetCRUDDAORepository().EditAsync(dbData);
        await _context.CommitAsync();

        return new CommandResult(dao);
    }
}
