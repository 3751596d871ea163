/*
 * Loads one warehouse document by id and returns it as a DTO together with its items, with texts
 * translated into the current user's language. An empty repository result is returned as is, so no
 * mapping runs. Otherwise the document mapper builds the header DTO and the item mapper converts
 * each item. Both mappers are created once per request and reused by the conversion callback.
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
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Warehouse;
using Pelbefen.Web.DTO.Warehouse.Queries;

namespace Pelbefen.BusinessLogic.Warehouses.QueryHandlers
{
    public class GetWarehouseDocumentQueryHandler : GetQueryHandler<GetWarehouseDocumentQuery, WarehouseDocument>
    {
        public GetWarehouseDocumentQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<WarehouseDocument> GetReadDAORepository()
        {
            return _context.WarehouseDocumentRepository;
        }

        public override async Task<ICommandResult> Handle(GetWarehouseDocumentQuery request, CancellationToken cancellationToken)
        {
            DataAccessResult<WarehouseDocument> result = await GetReadDAORepository().GetAsync(request.Id, request);
            if (result.Data.Count == 0)
            {
                return new CommandResult(result);
            }
            WarehouseDocumentMapper documentMapper = new WarehouseDocumentMapper(mapper);
            WarehouseDocumentItemMapper documentItemMapper = new WarehouseDocumentItemMapper(mapper);
            return new CommandResult(result.Convert(x =>
            {
                WarehouseDocumentDto dto = documentMapper.DoToDto(x, _context.UserLanguage);
                // This replaces the item list on the header DTO. If the document's item list is
                // null, the DTO gets null rather than an empty list.
                dto.WarehouseDocumentItems = x.WarehouseDocumentItems?.ConvertAll(y => documentItemMapper.DoToDto(y, _context.UserLanguage));
                return dto;
            }));
        }
    }
}
