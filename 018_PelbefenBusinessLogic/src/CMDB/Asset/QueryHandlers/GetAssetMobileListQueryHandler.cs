/*
 * Serves the mobile asset list by passing the caller's user id, the asset data access levels and
 * the unchanged request to the repository's mobile list method, then wraps the result in a
 * CommandResult. Unlike the grid and list handlers, it neither sets MyAssets nor expands a
 * hierarchy asset type, so any such filtering rests on what the request already carries.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.Web.DTO.CMDB.Asset.Queries;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Web.DTO.Common.Commands;
using System.Threading;
using System.Threading.Tasks;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;

namespace Pelbefen.BusinessLogic.CMDB.Asset.QueryHandlers;

public class GetAssetMobileListQueryHandler : IRequestHandler<GetAssetMobileListQuery, ICommandResult>
{
    private readonly DAOContext context;
    private readonly ICallingUserService userService;
    private readonly UserConditionalGroupService userConditionalGroupService;

    public GetAssetMobileListQueryHandler(DAOContext context, ICallingUserService userService, 
        UserConditionalGroupService userConditionalGroupService)
    {
        this.context = context;
        this.userService = userService;
        this.userConditionalGroupService = userConditionalGroupService;
    }

    /// <summary>
    /// The access levels are awaited as an argument before the repository call starts; the false
    /// flag matches the grid and list handlers.
    /// </summary>
    public async Task<ICommandResult> Handle(GetAssetMobileListQuery request, CancellationToken cancellationToken)
        => new CommandResult(
            await context.AssetRepository.GetAssetMobileList(userService.UserId, await userConditionalGroupService.GetAssetDataAccessLevel(false), request)
        );
}
