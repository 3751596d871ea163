using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AssetManagement.AssetCITypes;
using Pelbefen.Web.DTO.CMDB.AssetCITypeFormAttribute.Queries;

namespace Pelbefen.BusinessLogic.CMDB.AssetCIType.QueryHandlers;

/// <summary>
/// One form attribute of an asset CI type by id, read through the shared get handler.
/// </summary>
public class GetAssetCITypeFormAttributeQueryHandler(DAOContext context, IMapper mapper) : GetQueryHandler<GetAssetCITypeFormAttributeQuery, AssetCITypeFormAttribute>(context, mapper)
{
    protected override IReadDAORepository<AssetCITypeFormAttribute> GetReadDAORepository() => _context.AssetCITypeFormAttributeRepository;
}
