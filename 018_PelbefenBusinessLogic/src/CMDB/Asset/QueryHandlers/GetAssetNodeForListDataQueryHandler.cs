/*
 * Returns asset nodes for a list view, filtered by the query's Id, OrganizationId and Search,
 * under the caller's asset data access levels, and wraps them in a CommandResult.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.Web.DTO.CMDB.Asset.Queries;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Web.DTO.Common.Commands;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.CMDB.Asset.QueryHandlers;

public class GetAssetNodeForListDataQueryHandler(DAOContext context, IMapper mapper, ICallingUserService callingUserService, UserConditionalGroupService conditionalService)
    : GetListQueryHandler<GetAssetNodeForListDataQuery, Domain.Entities.AssetManagement.Assets.Asset>(context, mapper)
{
    protected override IReadDAORepository<Domain.Entities.AssetManagement.Assets.Asset> GetReadDAORepository() => _context.AssetRepository;

    public override async Task<ICommandResult> Handle(GetAssetNodeForListDataQuery request, CancellationToken cancellationToken)
    {
        // Uses true, like the for-list-data handler, while the grid, list and mobile handlers pass
        // false.
        var dataAccessLevels = await conditionalService.GetAssetDataAccessLevel(true);
        // Only these three request fields and the levels reach the repository; no user id is
        // passed, unlike the other list handlers.
        return new CommandResult(await _context.AssetRepository.GetAllNodeForListAsync(request.Id, request.OrganizationId, request.Search, dataAccessLevels));
    }
}
