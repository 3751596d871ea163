/*
 * Looks up asset ids for a list of inventory numbers and returns them as AssetDto objects that
 * carry only Id, wrapped in a DataAccessResult inside a CommandResult. The base list handler is
 * given the repository through GetReadDAORepository, but Handle is overridden and calls the asset
 * repository method directly, so no AutoMapper mapping takes place.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.Web.DTO.CMDB.Asset;
using Pelbefen.Web.DTO.CMDB.Asset.Queries;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Web.DTO.Common.Commands;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.CMDB.Asset.QueryHandlers;

public class GetAssetIdsByInventoryNumbersListQueryHandler(DAOContext context, IMapper mapper)
    : GetListQueryHandler<GetAssetIdsByInventoryNumbersListQuery, Domain.Entities.AssetManagement.Assets.Asset>(context, mapper)
{
    protected override IReadDAORepository<Domain.Entities.AssetManagement.Assets.Asset> GetReadDAORepository() => 
        _context.AssetRepository;

    /// <summary>
    /// Each returned id becomes one AssetDto with every other field at its default; when the
    /// repository returns no ids, the result holds an empty list.
    /// </summary>
    public override async Task<ICommandResult> Handle(GetAssetIdsByInventoryNumbersListQuery request, CancellationToken cancellationToken)
        => new CommandResult(
            new DataAccessResult<AssetDto>(
                (await _context.AssetRepository.GetAssetIdsByInventoryNumbers(request.InventoryNumbers))
                .Select(x => new AssetDto() { Id = x })
                .ToList()
            )
        );
}
