/*
 * Lists relations between inventory entries and inventory locations and maps each one into a DTO
 * in the user's language. Related-data paths for the location and for the product name of the
 * inventory entry are attached to the request first. The relation repository then receives the
 * inventory id and the location id, followed by the request. Translation happens inside the
 * relation mapper, which is given the language, rather than in this handler.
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
    public class GetWarehouseInventoryRelationListQueryHandler
    : GetListQueryHandler<GetWarehouseInventoryRelationListQuery, WarehouseInventoryRelation, WarehouseInventoryRelationDto>
    {
        private readonly UserConditionalGroupService conditionalService;
        private readonly ICallingUserService callingUserService;

        public GetWarehouseInventoryRelationListQueryHandler(DAOContext context,
            UserConditionalGroupService conditionalService,
            ICallingUserService callingUserService, IMapper mapper) : base(context, mapper)
        {
            this.conditionalService = conditionalService;
            this.callingUserService = callingUserService;
        }

        protected override WarehouseInventoryRelationDAORepository GetReadDAORepository()
        {
            return _context.WarehouseInventoryRelationRepository;
        }

        public override async Task<ICommandResult> Handle(GetWarehouseInventoryRelationListQuery request, CancellationToken cancellationToken)
        {
            request.AddWith("WarehouseInventoryLocation");
            request.AddWith("WarehouseInventory.Product.Name.Entries");

            // This repository method is named GetAll rather than GetAllAsync and takes the request
            // last. It is still awaited here.
            DataAccessResult<WarehouseInventoryRelation> result = await GetReadDAORepository().GetAll(
                request.WarehouseInventoryId,
                request.WarehouseInventoryLocationId,
                request
            );

            WarehouseInventoryRelationMapper WarehouseInventoryRelationMapper = new WarehouseInventoryRelationMapper(mapper);

            // The language is read from the context for each converted element.
            return new CommandResult(result.Convert(x => WarehouseInventoryRelationMapper.DoToDto(x, _context.UserLanguage)));
        }
    }
}
