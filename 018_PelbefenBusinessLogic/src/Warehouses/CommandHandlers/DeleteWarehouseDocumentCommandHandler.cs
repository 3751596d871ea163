/*
 * Marks a warehouse document as removed in the same way as the other delete handlers. First,
 * though, it refuses documents that are already removed or are flagged as not removable.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Warehouses;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Warehouse.Commands;

namespace Pelbefen.BusinessLogic.Warehouses.CommandHandlers;

public class DeleteWarehouseDocumentCommandHandler(DAOContext context, ICallingUserService callingUserService, IMapper mapper) : DeleteCommandHandler<DeleteWarehouseDocumentCommand, WarehouseDocument>(context, mapper)
{
    private readonly ICallingUserService callingUserService = callingUserService;

    protected override ICRUDDAORepository<WarehouseDocument> GetCRUDDAORepository()
    {
        return _context.WarehouseDocumentRepository;
    }

    public override async Task<ICommandResult> Handle(DeleteWarehouseDocumentCommand request, CancellationToken cancellationToken)
    {
        var dao = await GetCRUDDAORepository().GetAsync(request.Id);

        // An unknown id returns the empty lookup wrapped in a result.
        if (dao.Data.Count == 0)
        {
            return new CommandResult(dao);
        }
        var dbData = dao.Data[0];
        // Either flag ends the call with a Forbidden status and message before any stamp is
        // written, so an already removed document keeps its first removal date and user.
        if (dbData.isRemoved || !dbData.isRemovable)
        {
            return new CommandResult(ResultStatus.Forbidden, "Cannot remove the warehouse document.");
        }
        request.RemovedDate = DateTime.Now;
        request.RemovedByUserId = callingUserService.IdentityId;
        mapper.Map(request, dbData);
        // The row is edited rather than deleted, and the commit saves the change.
        await GetCRUDDAORepository().EditAsync(dbData);
        await _context.CommitAsync();

        return new CommandResult(dao);
    }
}
