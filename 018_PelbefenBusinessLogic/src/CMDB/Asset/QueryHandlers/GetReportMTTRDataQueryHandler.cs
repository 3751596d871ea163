/*
 * Returns asset MTTR report data for the query. A report data builder is created per request from
 * the injected context, calling user service and conditional group service. GetAssetMTTR receives
 * the whole query and the calling user's id, and its result is wrapped in a DataAccessResult of
 * AssetIncidentReportMetricsDto.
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
    public class GetReportMTTRDataQueryHandler : IRequestHandler<GetReportMTTRDataQuery, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly ICallingUserService userService;
        private readonly UserConditionalGroupService conditionalService;

        public GetReportMTTRDataQueryHandler(DAOContext context, ICallingUserService userService, UserConditionalGroupService conditionalService)
        {
            this.context = context;
            this.userService = userService;
            this.conditionalService = conditionalService;
        }

        public async Task<ICommandResult> Handle(GetReportMTTRDataQuery request, CancellationToken cancellationToken)
        {
            // The builder is constructed on each call, so builder state does not carry over
            // between queries.
            var service = new AssetManagementReportDataBuilder(context, userService, conditionalService);

            var result = new DataAccess.Core.Helpers.DataAccessResult<AssetIncidentReportMetricsDto>(await service.GetAssetMTTR(request, userService.UserId));

            // The page is always set to 0 before the result is returned.
            result.SetPage(0);
            return new CommandResult(result);
        }
    }
}
