/*
 * Lists inventory locations and returns them as list DTOs with the warehouse name translated into
 * the user's language. The handler adds the warehouse name path to the request and passes the
 * request and the query's warehouse id to the location repository. It then maps each entity
 * through the location list mapper and sets the warehouse name from the loaded navigation.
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
    public class GetWarehouseInventoryLocationListQueryHandler
    : GetListQueryHandler<GetWarehouseInventoryLocationListQuery, WarehouseInventoryLocation, WarehouseInventoryLocationDto>
    {
        private readonly UserConditionalGroupService conditionalService;
        private readonly ICallingUserService callingUserService;

        public GetWarehouseInventoryLocationListQueryHandler(DAOContext context,
            UserConditionalGroupService conditionalService,
            ICallingUserService callingUserService, IMapper mapper) : base(context, mapper)
        {
            this.conditionalService = conditionalService;
            this.callingUserService = callingUserService;
        }

        protected override WarehouseInventoryLocationDAORepository GetReadDAORepository()
        {
            return _context.WarehouseInventoryLocationRepository;
        }

        public override async Task<ICommandResult> Handle(GetWarehouseInventoryLocationListQuery request, CancellationToken cancellationToken)
        {
            // Warehouse.Name is read in the conversion below. The path is attached to the request,
            // which is then handed to GetAllAsync.
            request.AddWith("Warehouse.Name.Entries");

            DataAccessResult<WarehouseInventoryLocation> result = await GetReadDAORepository().GetAllAsync(
                request,
                request.WarehouseId
            );
            
            WarehouseInventoryLocationListMapper WarehouseInventoryLocationListMapper = new WarehouseInventoryLocationListMapper(mapper);

            // The generic argument makes each converted element a
            // WarehouseInventoryLocationListDto.
            return new CommandResult(result.Convert<WarehouseInventoryLocationListDto>(x =>
            {
                WarehouseInventoryLocationListDto dto = WarehouseInventoryLocationListMapper.DoToDto(x);
                // This is null when the location has no loaded warehouse or the warehouse has no
                // name object.
                dto.WarehouseName = x.Warehouse?.Name?.GetText(_context.UserLanguage);
                return dto;
            }));
        }
    }
}
