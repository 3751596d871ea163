/*
 * Lists warehouses and returns them as DTOs built by the warehouse mapper. The handler then adds
 * the name and description translated into the current user's language. The name and description
 * paths are added to the request, and the request alone goes to GetAllAsync. The conversion then
 * fills the two translated fields from the loaded texts.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Warehouses.Mappers;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Warehouses;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Warehouse;
using Pelbefen.Web.DTO.Warehouse.Queries;

namespace Pelbefen.BusinessLogic.Warehouses.QueryHandlers
{
    public class GetWarehouseListQueryHandler
    : GetListQueryHandler<GetWarehouseListQuery, Warehouse, WarehouseDto>
    {
        private readonly UserConditionalGroupService conditionalService;
        private readonly ICallingUserService callingUserService;

        public GetWarehouseListQueryHandler(DAOContext context,
            UserConditionalGroupService conditionalService,
            ICallingUserService callingUserService, IMapper mapper) : base(context, mapper)
        {
            this.conditionalService = conditionalService;
            this.callingUserService = callingUserService;
        }

        protected override IReadDAORepository<Warehouse> GetReadDAORepository()
        {
            return _context.WarehouseRepository;
        }

        public override async Task<ICommandResult> Handle(GetWarehouseListQuery request, CancellationToken cancellationToken)
        {
            // The conversion below reads x.Name and x.Description, the objects these paths name.
            request.AddWith("Name.Entries");
            request.AddWith("Description.Entries");

            DataAccessResult<Warehouse> result = await GetReadDAORepository().GetAllAsync(
                request
            );
            
            WarehouseMapper warehouseMapper = new WarehouseMapper(mapper);

            return new CommandResult(result.Convert<WarehouseDto>(x =>
            {
                WarehouseDto dto = warehouseMapper.DoToDto(x);
                // Either translated field is null when its text object is missing, so a warehouse
                // without a description still maps.
                dto.NameTranslated = x.Name?.GetText(_context.UserLanguage);
                dto.DescriptionTranslated = x.Description?.GetText(_context.UserLanguage);
                return dto;
            }));
        }
    }
}
