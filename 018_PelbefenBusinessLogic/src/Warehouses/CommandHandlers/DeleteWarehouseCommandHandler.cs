/*
 * Removes a warehouse by marking it rather than deleting it. The stored row is loaded, the removal
 * time and user from the command are mapped onto it, and it is saved with an edit and a commit.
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

public class DeleteWarehouseCommandHandler(DAOContext context, ICallingUserService callingUserService, IMapper mapper) : DeleteCommandHandler<DeleteWarehouseCommand, Warehouse>(context, mapper)
{
    private readonly ICallingUserService callingUserService = callingUserService;

    protected override ICRUDDAORepository<Warehouse> GetCRUDDAORepository()
    {
        return _context.WarehouseRepository;
    }

    public override async Task<ICommandResult> Handle(DeleteWarehouseCommand request, CancellationToken cancellationToken)
    {
        var dao = await GetCRUDDAORepository().GetAsync(request.Id);

        // An unknown id returns a result wrapping the empty lookup without touching the store.
        if (dao.Data.Count == 0)
        {
            return new CommandResult(dao);
        }

        request.RemovedDate = DateTime.Now;
        request.RemovedByUserId = callingUserService.IdentityId;
        // Mapping the command onto the loaded entity copies the removal stamps into it before
        // EditAsync.
        mapper.Map(request, dao.Data[0]);
        await GetCRUDDAORepository().EditAsync(dao.Data[0]);
        await _context.CommitAsync();

        return new CommandResult(dao);
    }
}
