/*
 * Returns report data listing assets that share duplicate values in a chosen field. The handler
 * builds an AssetManagementReportDataBuilder from its injected context, calling user service and
 * conditional group service. It asks the builder for duplicates by request.DuplicateBy, then wraps
 * the returned data in a DataAccessResult of AssetReportDuplicateDto set to page 0.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.AssetManagement.Reports;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Reports.ReportData;
using Pelbefen.Web.DTO.Reports.ReportData.Queries;

namespace Pelbefen.BusinessLogic.CMDB.Asset.QueryHandlers
{
    public class GetReportAssetDuplicateDataQueryHandler : IRequestHandler<GetReportAssetDuplicateDataQuery, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly ICallingUserService userService;
        private readonly UserConditionalGroupService conditionalService;

        public GetReportAssetDuplicateDataQueryHandler(DAOContext context, ICallingUserService userService, UserConditionalGroupService conditionalService)
        {
            this.context = context;
            this.userService = userService;
            this.conditionalService = conditionalService;
        }

        public async Task<ICommandResult> Handle(GetReportAssetDuplicateDataQuery request, CancellationToken cancellationToken)
        {
            var service = new AssetManagementReportDataBuilder(context, userService, conditionalService);

            // The request itself is passed as the second argument, next to separate aggregation
            // values and the calling user's id. A null Aggregate becomes 0 and any other value is
            // cast to int, while SubAggregate passes through unchanged.
            var result = new DataAccess.Core.Helpers.DataAccessResult<AssetReportDuplicateDto>(await service.GetAssetDuplicatesByFieldAsync(request.DuplicateBy,
                                                                                          request,
                                                                                          request.Aggregate == null ? 0 : (int)request.Aggregate,
                                                                                          request.SubAggregate,
                                                                                          userService.UserId));

            // Page 0 is set on the wrapper before it is returned, whatever the request contains.
            result.SetPage(0);
            return new CommandResult(result);
        }
    }
}
