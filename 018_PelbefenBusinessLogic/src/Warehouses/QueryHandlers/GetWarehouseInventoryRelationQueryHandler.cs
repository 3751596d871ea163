/*
 * Loads one inventory relation by id and returns it as a DTO in the user's language. The
 * relation's location and the product name of its inventory entry are attached to the request as
 * related-data paths. An empty repository result is returned unchanged. Otherwise the relation
 * mapper, the same one the list handler uses, converts each entry.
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
    public class GetWarehouseInventoryRelationQueryHandler : GetQueryHandler<GetWarehouseInventoryRelationQuery, WarehouseInventoryRelation>
    {
        public GetWarehouseInventoryRelationQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<WarehouseInventoryRelation> GetReadDAORepository()
        {
            return _context.WarehouseInventoryRelationRepository;
        }

        public override async Task<ICommandResult> Handle(GetWarehouseInventoryRelationQuery request, CancellationToken cancellationToken)
        {
            request.AddWith("WarehouseInventoryLocation");
            request.AddWith("WarehouseInventory.Product.Name.Entries");
            DataAccessResult<WarehouseInventoryRelation> result = await GetReadDAORepository().GetAsync(request.Id, request);

            // Returning early skips creating the mapper and hands back the DAO result wrapped as
            // is.
            if (result.Data.Count == 0)
            {
                return new CommandResult(result);
            }

            WarehouseInventoryRelationMapper WarehouseInventoryRelationMapper = new WarehouseInventoryRelationMapper(mapper);

            return new CommandResult(result.Convert(x => WarehouseInventoryRelationMapper.DoToDto(x, _context.UserLanguage)));
        }
    }
}
