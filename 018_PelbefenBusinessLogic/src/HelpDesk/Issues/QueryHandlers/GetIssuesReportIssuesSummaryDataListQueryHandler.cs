/*
 * Builds the issue summary SLA report through the builder's V2 method. It creates a two-argument
 * ServiceDeskReportDataBuilder and fetches the caller's issue access levels. It passes the
 * request, its aggregate and those levels, with null in the third position. The nullable-typed
 * result is wrapped in a DataAccessResult with a total count of 0.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Reports;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Reports.ReportData;
using Pelbefen.Web.DTO.Reports.ReportData.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.QueryHandlers
{
    public class GetIssuesReportIssuesSummaryDataListQueryHandler : IRequestHandler<GetIssuesReportIssuesSummaryDataListQuery, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly ICallingUserService userService;
        private readonly UserConditionalGroupService conditionalService;

        public GetIssuesReportIssuesSummaryDataListQueryHandler(DAOContext context, ICallingUserService userService, UserConditionalGroupService conditionalService)
        {
            this.context = context;
            this.userService = userService;
            this.conditionalService = conditionalService;
        }
        public async Task<ICommandResult> Handle(GetIssuesReportIssuesSummaryDataListQuery request, CancellationToken cancellationToken)
        {
            // The builder is created before the access levels are awaited; its constructor takes
            // neither the levels nor the conditional service.
            ServiceDeskReportDataBuilder builder = new ServiceDeskReportDataBuilder(context, userService);
            List<IssueDataAccessLevel> userAccess = await conditionalService.GetIssueDataAccessLevels();
            // GetValueOrDefault turns a missing Aggregate into its type's default. The third
            // argument is a literal null, so no sub-aggregate from the request reaches the
            // builder. This differs from the in-time handlers, which forward request.SubAggregate.
            DataAccessResult<ReportIssueSummaryDataDto?> result = new DataAccessResult<ReportIssueSummaryDataDto?>(await builder.GetReportIssueSummarySLADataV2(request, request.Aggregate.GetValueOrDefault(), null, userAccess));
            // The total count is fixed at 0.
            result.SetTotalCount(0);
            return new CommandResult(result);
        }
    }
}
