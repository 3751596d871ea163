/*
 * Lists the ids of child assets related to one asset. Handle asks
 * AssetRepository.GetRelatedChildAssetIds for AssetId and wraps each Guid in an AssetDto with only
 * Id set. Callers get the usual DataAccessResult of AssetDto, with every other field left at its
 * default.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Web.DTO.CMDB.Asset;
using Pelbefen.Web.DTO.CMDB.Asset.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.Asset.QueryHandlers;

public class GetRelatedChildAssetIdsListQueryHandler :
    GetListQueryHandler<GetRelatedChildAssetIdsListQuery, Domain.Entities.AssetManagement.Assets.Asset>,
    IRequestHandler<GetRelatedChildAssetIdsListQuery, ICommandResult>
{
    public GetRelatedChildAssetIdsListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override IReadDAORepository<Domain.Entities.AssetManagement.Assets.Asset>
        GetReadDAORepository()
    {
        return _context.AssetRepository;
    }

    /// <summary>
    /// Handle is overridden and does not call the base, so only the repository's id list shapes the
    /// result.
    /// </summary>
    public override async Task<ICommandResult> Handle(GetRelatedChildAssetIdsListQuery request,
        CancellationToken cancellationToken)
    {
        var guids = await _context.AssetRepository.GetRelatedChildAssetIds(request.AssetId);
        
        // An empty id list gives an empty result, not NotFound; the ids keep the order the
        // repository returns.
        var result = new DataAccessResult<AssetDto>(guids.Select(x => new AssetDto() { Id = x}).ToList());
        
        return new CommandResult(result);
    }

}
