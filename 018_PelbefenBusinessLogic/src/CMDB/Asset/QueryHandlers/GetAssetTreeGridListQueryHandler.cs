/*
 * Builds tree grid rows of the assets the caller may see. Handle loads the caller's asset access
 * levels and narrows the request by ownership and asset type. It then returns the repository's
 * rows with status OK.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.CMDB.Asset.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.Asset.QueryHandlers;

public class GetAssetTreeGridListQueryHandler : IRequestHandler<GetAssetTreeGridListQuery, ICommandResult>
{
    private readonly DAOContext context;

    private readonly ICallingUserService userService;

    private readonly UserConditionalGroupService conditionalService;

    public GetAssetTreeGridListQueryHandler(DAOContext context, ICallingUserService userService, UserConditionalGroupService conditionalService)
    {
        this.context = context;

        this.userService = userService;

        this.conditionalService = conditionalService;
    }

    public async Task<ICommandResult> Handle(GetAssetTreeGridListQuery request, CancellationToken cancellationToken)
    {
        var levels = await conditionalService.GetAssetDataAccessLevel(false);

        // With no levels, or only empty ones, the request is limited to the caller's own assets
        // unless the caller is an agent user; otherwise MyAssets keeps its incoming value.
        if (!levels.Any(x => !x.IsEmpty()))
        {
            request.MyAssets = !userService.UserIsAgent();
        }

        if (request.HierarchyAssetTypeId.HasValue)
        {
            // A hierarchy type replaces AssetTypeIds with all of its child types, found
            // recursively, plus the type itself, so a parent also matches its descendants.
            // Example: parent P with children C1 and C2 gives [C1, C2, P].
            request.AssetTypeIds = context.AssetCITypesRepository
                .GetChildsRecuresive(request.HierarchyAssetTypeId.Value)
                .Data
                .Select(c => c.Id)
                .Append(request.HierarchyAssetTypeId.Value)
                .ToList();
        }

        var data = await context.AssetRepository.GetAllForTreeGridAsync(
                request,
                request.TreeRequest,
                userService.UserId,
                levels);

        return new CommandResult
        {
            Data = data,
            CommandStatus = ResultStatus.OK
        };
    }
}
