/*
 * Loads one warehouse inventory entry by id and returns it as a list DTO. The warehouse and
 * product names are translated into the user's language and the product identifier is copied. It
 * reuses the inventory list mapper and the same name fill-in as the list handler, so a single
 * entry has the same shape as a list row. The repository is reached through a cast to the concrete
 * read repository, so that its id-only GetAsync overload can be called.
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
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Warehouses;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Warehouse;
using Pelbefen.Web.DTO.Warehouse.Queries;

namespace Pelbefen.BusinessLogic.Warehouses.QueryHandlers
{
    public class GetWarehouseInventoryQueryHandler
    : GetQueryHandler<GetWarehouseInventoryQuery, WarehouseInventory, WarehouseInventoryListDto>
    {
        private readonly UserConditionalGroupService conditionalService;
        private readonly ICallingUserService callingUserService;

        public GetWarehouseInventoryQueryHandler(DAOContext context,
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

        public override async Task<ICommandResult> Handle(GetWarehouseInventoryQuery request, CancellationToken cancellationToken)
        {
            request.AddWith("Product.Name.Entries");
            request.AddWith("Warehouse.Name.Entries");
            // The cast throws InvalidCastException if the context hands back a repository that is
            // not a ReadDAORepository<WarehouseInventory, WarehouseInventoryEF>. The overload
            // called here takes the id alone.
            DataAccessResult<WarehouseInventory> result = await ((ReadDAORepository<WarehouseInventory, WarehouseInventoryEF>)GetReadDAORepository()).GetAsync(request.Id);

            WarehouseInventoryListMapper warehouseInventoryMapper = new WarehouseInventoryListMapper(mapper);

            return new CommandResult(result.Convert<WarehouseInventoryListDto>(x =>
            {
                WarehouseInventoryListDto dto = warehouseInventoryMapper.DoToDto(x);
                // Each name is null when its navigation or name object is missing, and
                // ProductIdentifier is null without a Product.
                dto.WarehouseName = x.Warehouse?.Name?.GetText(_context.UserLanguage);
                dto.ProductName = x.Product?.Name?.GetText(_context.UserLanguage);
                dto.ProductIdentifier = x.Product?.Identifier;
                return dto;
            }));
        }
    }
}
