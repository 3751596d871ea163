/*
 * Produces grouped chart data for asset reports. Handle first gets the caller's asset data access
 * levels from UserConditionalGroupService. It then passes them to AssetRepository.GetAllGrouped
 * with the chart type, category field, value field, metric, condition, condition value and the
 * calling user's id, and wraps whatever comes back in a CommandResult.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.Asset.Queries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Reports.ReportData;

namespace Pelbefen.BusinessLogic.CMDB.Asset.QueryHandlers;

public class GetAssetReportDataQueryHandler : IRequestHandler<GetAssetReportDataQuery, ICommandResult>
{
    private readonly DAOContext context;

    private readonly ICallingUserService userService;

    private readonly UserConditionalGroupService conditionalService;

    public GetAssetReportDataQueryHandler(DAOContext context, ICallingUserService userService, UserConditionalGroupService conditionalService)
    {
        this.context = context;

        this.userService = userService;

        this.conditionalService = conditionalService;
    }

    public async Task<ICommandResult> Handle(GetAssetReportDataQuery request, CancellationToken cancellationToken)
    {
        var levels = await conditionalService.GetAssetDataAccessLevel(false);

        // The flag after the user id is true for any caller who is not an agent user; the
        // repository gets it together with the access levels.
        var result = await context.AssetRepository.GetAllGrouped(request,
            request.Type,
            request.ChartCategoryField,
            request.ChartField,
            request.MetricsItem,
            request.Condition,
            request.ConditionValue,
            userService.UserId,
            !userService.UserIsAgent(),
            levels);

        return new CommandResult(result);
    }
}
