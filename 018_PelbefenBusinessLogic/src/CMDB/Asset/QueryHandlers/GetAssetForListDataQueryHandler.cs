/*
 * Answers a list-data query for assets by resolving the caller's asset data access levels and,
 * when a hierarchy asset type is given, widening it into that type plus the ids returned as its
 * children. The adjusted request is then passed to the asset repository's list method. The request
 * object is changed in place before the repository reads it, so AssetTypeIds must be set before
 * GetAllForListAsync is called.
 */
using AutoMapper;
using MediatR;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.Web.DTO.CMDB.Asset;
using Pelbefen.Web.DTO.CMDB.Asset.Queries;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Web.DTO.Common.Commands;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.CMDB.Asset.QueryHandlers;

public class GetAssetForListDataQueryHandler(DAOContext context, IMapper mapper,
    ICallingUserService callingUserService,
    UserConditionalGroupService conditionalService)
    : GetListQueryHandler<GetAssetForListDataQuery, Domain.Entities.AssetManagement.Assets.Asset>(context, mapper)
{
    /// <summary>
    /// Names the asset repository for the base handler; Handle below calls AssetRepository
    /// directly.
    /// </summary>
    protected override IReadDAORepository<Domain.Entities.AssetManagement.Assets.Asset> GetReadDAORepository() =>
        _context.AssetRepository;

    public override async Task<ICommandResult> Handle(GetAssetForListDataQuery request, CancellationToken cancellationToken)
    {
        // Passes true, like the node handler, while the grid, list and mobile handlers pass false.
        var dataAccessLevels = await conditionalService.GetAssetDataAccessLevel(true);

        if (request.HierarchyAssetTypeId != null)
        {
            // Replaces any AssetTypeIds the caller sent: if GetChildsRecuresive returns ids B and
            // C for type A, the filter becomes [B, C, A], with the root appended last.
            request.AssetTypeIds = _context.AssetCITypesRepository.GetChildsRecuresive(request.HierarchyAssetTypeId.Value)
                .Data
                .Select(c => c.Id)
                .Append(request.HierarchyAssetTypeId.Value)
                .ToList();
        }

        // The calling user's id and the access levels go to the repository together with the
        // request, and the result is wrapped in a CommandResult without mapping.
        return new CommandResult(await _context.AssetRepository.GetAllForListAsync(request, callingUserService.UserId, dataAccessLevels));
    }
}
