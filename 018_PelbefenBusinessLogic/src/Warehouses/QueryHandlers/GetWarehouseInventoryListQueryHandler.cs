/*
 * Lists warehouse inventory entries and returns them as list DTOs with translated warehouse and
 * product names. The warehouse id and the non-asset flag from the query are passed to the
 * repository with the request. Before querying, the handler adds related-data paths to the
 * request. Each returned entity then goes through the inventory list mapper, after which the
 * handler overwrites the name and identifier fields using the user language held by the context.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Warehouses.Mappers;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.Domain.Entities.Warehouses;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Warehouse;
using Pelbefen.Web.DTO.Warehouse.Queries;

namespace Pelbefen.BusinessLogic.Warehouses.QueryHandlers
{
    public class GetWarehouseInventoryListQueryHandler
    : GetListQueryHandler<GetWarehouseInventoryListQuery, WarehouseInventory, WarehouseInventoryListDto>
    {
        private readonly UserConditionalGroupService conditionalService;
        private readonly ICallingUserService callingUserService;

        public GetWarehouseInventoryListQueryHandler(DAOContext context,
            UserConditionalGroupService conditionalService,
            ICallingUserService callingUserService, IMapper mapper) : base(context, mapper)
        {
            this.conditionalService = conditionalService;
            this.callingUserService = callingUserService;
        }

        protected override WarehouseInventoryDAORepository GetReadDAORepository()
        {
            return _context.WarehouseInventoryRepository;
        }

        public override async Task<ICommandResult> Handle(GetWarehouseInventoryListQuery request, CancellationToken cancellationToken)
        {
            // Product.Name and Warehouse.Name are the chains read in the conversion below. The
            // paths are attached to the request object itself, so they travel with it into
            // GetAllAsync.
            request.AddWith("Product.Name.Entries");
            request.AddWith("Product.ProductType.Name.Entries");
            request.AddWith("Warehouse.Name.Entries");

            // The argument order follows this repository's overload: the request first, then the
            // warehouse id and the non-asset flag.
            DataAccessResult<WarehouseInventory> result = await GetReadDAORepository().GetAllAsync(
                request,
                request.WarehouseId,
                request.OnlyNonAssetProducts
            );

            WarehouseInventoryListMapper warehouseInventoryMapper = new WarehouseInventoryListMapper(mapper);

            return new CommandResult(result.Convert<WarehouseInventoryListDto>(x =>
            {
                WarehouseInventoryListDto dto = warehouseInventoryMapper.DoToDto(x);
                // Each name is null when its navigation or its name object is missing, and
                // ProductIdentifier is null without a Product.
                dto.WarehouseName = x.Warehouse?.Name?.GetText(_context.UserLanguage);
                dto.ProductName = x.Product?.Name?.GetText(_context.UserLanguage);
                dto.ProductIdentifier = x.Product?.Identifier;
                return dto;
            }));
        }
    }
}
