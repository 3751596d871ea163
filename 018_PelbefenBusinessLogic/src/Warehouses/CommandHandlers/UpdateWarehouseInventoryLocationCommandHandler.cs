/*
 * Updates one warehouse inventory location: it stamps the request with the update time and the
 * calling user, loads the stored entity with the additional includes, maps the request onto it,
 * then saves and commits. When no entity matches the id, nothing is written.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Warehouses.Mappers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Warehouses;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Warehouse.Commands;

namespace Pelbefen.BusinessLogic.Warehouses.CommandHandlers;

public class UpdateWarehouseInventoryLocationCommandHandler(DAOContext context, ICallingUserService callingUserService, IMapper mapper) : UpdateCommandHandler<UpdateWarehouseInventoryLocationCommand, WarehouseInventoryLocation>(context, mapper)
{
    private readonly ICallingUserService callingUserService = callingUserService;

    protected override ICRUDDAORepository<WarehouseInventoryLocation> GetCRUDDAORepository()
    {
        return _context.WarehouseInventoryLocationRepository;
    }

    public override async Task<ICommandResult> Handle(UpdateWarehouseInventoryLocationCommand request, CancellationToken cancellationToken)
    {
        // DateTime.Now gives local time; the stamps go on the request rather than the entity,
        // ahead of the mapping step.
        request.UpdatedDate = DateTime.Now;
        request.UpdatedByUserId = callingUserService.IdentityId;
        var query = new DataQuery { 
            // Include these auxiliary entities in the full entity graph loaded in the DB.
            // Repositories are not responsible for update of these fields. These need
            // to be updated through their own commands directly.
            With = [.. AdditionalIncludes] 
        };
        var dao = await GetCRUDDAORepository().GetAsync(request.Id, query);

        // An empty lookup returns the unchanged dao, so the caller receives the not-found result
        // with no edit or commit.
        if(dao.Data.Count == 0) return new CommandResult(dao);
        
        // Update entity with Request DTO
        var locationMapper = new WarehouseInventoryLocationMapper(mapper);
        // DtoToDo is given the loaded entity, so the request is applied to the stored record
        // instead of a new one.
        var entity = locationMapper.DtoToDo(request, dao.Data[0]);

        await GetCRUDDAORepository().EditAsync(entity);
        await _context.CommitAsync();
        // The returned result wraps the dao read before the edit; the result of EditAsync is not
        // used.
        return new CommandResult(dao);
    }
}
