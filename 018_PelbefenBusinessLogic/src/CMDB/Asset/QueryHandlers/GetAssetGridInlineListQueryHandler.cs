/*
 * Builds inline grid data for assets in this order: fetch the caller's access levels, narrow the
 * request to the caller's own assets when no level grants anything, expand a hierarchy asset type
 * into its subtree, load the rows, then attach display styles. Styles come from the UI item
 * templates for assets under the requested view definition. They are evaluated only against the
 * ids of the rows returned, so the grid query must finish before styles are computed.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.Web.DTO.CMDB.Asset.Queries;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.Asset.QueryHandlers;

public class GetAssetGridInlineListQueryHandler : IRequestHandler<GetAssetGridInlineListQuery, ICommandResult>
{
    private readonly DAOContext context;
    private readonly ICallingUserService userService;
    private readonly UserConditionalGroupService conditionalService;

    public GetAssetGridInlineListQueryHandler(
        DAOContext context, 
        ICallingUserService userService, 
        UserConditionalGroupService conditionalService)
    {
        this.context = context;
        this.userService = userService;
        this.conditionalService = conditionalService;
    }

    public async Task<ICommandResult> Handle(GetAssetGridInlineListQuery request, CancellationToken cancellationToken)
    {
        // The same levels drive both the MyAssets test below and the repository filter.
        var dataAccessLevels = await conditionalService.GetAssetDataAccessLevel(false);

        //Users who have access to only their own assets from all  data access levels
        if (!dataAccessLevels.Any(x => !x.IsEmpty()))
        {
            // When every level is empty, or there are no levels at all (Any is then false), agents
            // get MyAssets false and non-agents are limited to their own assets; if any level is
            // non-empty, MyAssets stays as the request sent it.
            request.MyAssets = !userService.UserIsAgent();
        }

        if (request.HierarchyAssetTypeId != null)
        {
            // Same expansion as the other handlers: the returned child ids plus the hierarchy type
            // itself, appended last, replace AssetTypeIds.
            request.AssetTypeIds = context.AssetCITypesRepository.GetChildsRecuresive(request.HierarchyAssetTypeId.Value)
                .Data
                .Select(c => c.Id)
                .Append(request.HierarchyAssetTypeId.Value)
                .ToList();
        }
        
       // Runs with the request as adjusted above; the Ids of these rows are the only ones styled.
       var result = await context.AssetRepository.GetAllForGridAsync(request, userService.UserId, dataAccessLevels);
        // A missing ViewDefinitionId becomes Guid.Empty, and a new DataQuery with nothing added is
        // passed.
        var templates = await context.UIItemTemplates.GetAllByBusinessObject(BusinessObjectType.Asset, request.ViewDefinitionId ?? Guid.Empty, new DataQuery());
        var styles = await context.AssetRepository.GetItemStyles(templates.Data, result.Data.Select(x => x.Id));

        // Styles travel beside the data on the same CommandResult rather than inside each row.
        return new CommandResult(result)
        {
            Styles = styles
        };
    }
}
