/*
 * Fetches protocol entries for a set of assets, narrowed by Top, IssueIds and
 * UserOrManagedByPersonId, and returns them as AssetProtocolDto items in a DataAccessResult
 * wrapped by a CommandResult. The repository returns the DTO items, and no access levels are
 * passed to it.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.Web.DTO.CMDB.Asset.Queries;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Web.DTO.CMDB.Protocol;
using Pelbefen.Web.DTO.Common.Commands;
using System.Threading;
using System.Threading.Tasks;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Utilities;

namespace Pelbefen.BusinessLogic.CMDB.Asset.QueryHandlers;

public class GetAssetProtocolListQueryHandler(DAOContext context, IMapper mapper, UserConditionalGroupService conditionalGroupService)
    : GetListQueryHandler<GetAssetProtocolListQuery, Domain.Entities.AssetManagement.Assets.Asset>(context, mapper)
{
    protected override IReadDAORepository<Domain.Entities.AssetManagement.Assets.Asset> GetReadDAORepository() => _context.AssetRepository;

    public override async Task<ICommandResult> Handle(GetAssetProtocolListQuery request, CancellationToken cancellationToken)
    {
        // The four request fields are passed in the order AssetIds, Top, IssueIds,
        // UserOrManagedByPersonId, and the repository's return becomes the DataAccessResult data
        // without mapping.
        return new CommandResult(new DataAccessResult<AssetProtocolDto>(
            await _context.AssetRepository.GetAssetProtocolList(request.AssetIds,request.Top, request.IssueIds, request.UserOrManagedByPersonId))
        );
    }
}
