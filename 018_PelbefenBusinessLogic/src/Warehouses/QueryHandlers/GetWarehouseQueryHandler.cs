/*
 * Loads one warehouse by id and returns it as a DTO with its name and description translated into
 * the current user's language. It adds the same name and description paths as the warehouse list
 * handler and fills the translated fields the same way, so a single warehouse and a list row match
 * in shape. The result is converted directly, with no separate branch for an empty result.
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
    public class GetWarehouseQueryHandler : GetQueryHandler<GetWarehouseQuery, Warehouse>
    {
        public GetWarehouseQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<Warehouse> GetReadDAORepository()
        {
            return _context.WarehouseRepository;
        }

        public override async Task<ICommandResult> Handle(GetWarehouseQuery request, CancellationToken cancellationToken)
        {
            request.AddWith("Name.Entries");
            request.AddWith("Description.Entries");
            DataAccessResult<Warehouse> result = await GetReadDAORepository().GetAsync(request.Id, request);
            WarehouseMapper warehouseMapper = new WarehouseMapper(mapper);

            return new CommandResult(result.Convert<WarehouseDto>(x =>
            {
                WarehouseDto dto = warehouseMapper.DoToDto(x);
                // This is null when the warehouse has no name or description object.
                dto.NameTranslated = x.Name?.GetText(_context.UserLanguage);
                dto.DescriptionTranslated = x.Description?.GetText(_context.UserLanguage);
                return dto;
            }));
        }
    }
}
