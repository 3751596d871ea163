/*
 * Loads one inventory location by id and returns it as a DTO built by the location mapper. The
 * warehouse name path is added to the request before the repository call, because the request is
 * passed along with the id. The repository result goes straight to Convert, with no separate
 * handling of an empty result.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Warehouses.Mappers;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Warehouses;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Warehouse;
using Pelbefen.Web.DTO.Warehouse.Queries;

namespace Pelbefen.BusinessLogic.Warehouses.QueryHandlers
{
    public class GetWarehouseInventoryLocationQueryHandler : GetQueryHandler<GetWarehouseInventoryLocationQuery, WarehouseInventoryLocation>
    {
        public GetWarehouseInventoryLocationQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<WarehouseInventoryLocation> GetReadDAORepository()
        {
            return _context.WarehouseInventoryLocationRepository;
        }

        public override async Task<ICommandResult> Handle(GetWarehouseInventoryLocationQuery request, CancellationToken cancellationToken)
        {
            request.AddWith("Warehouse.Name.Entries");
            DataAccessResult<WarehouseInventoryLocation> result = await GetReadDAORepository().GetAsync(request.Id, request);
            WarehouseInventoryLocationMapper warehouseInventoryLocationMapper = new WarehouseInventoryLocationMapper(mapper);

            // The mapper receives only the entity, not the user language.
            return new CommandResult(result.Convert<WarehouseInventoryLocationDto>(x => warehouseInventoryLocationMapper.DoToDto(x)));
        }
    }
}
