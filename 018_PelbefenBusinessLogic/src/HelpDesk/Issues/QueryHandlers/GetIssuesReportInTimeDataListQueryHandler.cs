/*
 * Builds the issues-in-time report. The caller's issue access levels are fetched first. A
 * two-argument ServiceDeskReportDataBuilder then gets the request, its aggregate and
 * sub-aggregate, and those levels. The single report result is wrapped in a nullable-typed
 * DataAccessResult with its total count set to 0.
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
    public class GetIssuesReportInTimeDataListQueryHandler : IRequestHandler<GetIssuesReportInTimeDataListQuery, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly ICallingUserService userService;
        private readonly UserConditionalGroupService conditionalService;

        public GetIssuesReportInTimeDataListQueryHandler(DAOContext context, ICallingUserService userService, UserConditionalGroupService conditionalService)
        {
            this.context = context;
            this.userService = userService;
            this.conditionalService = conditionalService;
        }
        public async Task<ICommandResult> Handle(GetIssuesReportInTimeDataListQuery request, CancellationToken cancellationToken)
        {
            // The levels are fetched per request and are not cached in the handler.
            List<IssueDataAccessLevel> userAccesses = await conditionalService.GetIssueDataAccessLevels();
            var builder = new ServiceDeskReportDataBuilder(context, userService);
            // A missing Aggregate becomes its type's default value through GetValueOrDefault
            // instead of failing. SubAggregate is passed through unchanged, null included. The DTO
            // type argument is nullable, so the builder's result may be null.
            DataAccessResult<IssuesReportInTimeDataDto?> result = new DataAccessResult<IssuesReportInTimeDataDto?>(await builder.GetReportInTimeData(request, request.Aggregate.GetValueOrDefault(), request.SubAggregate, userAccesses));
            // The total count is always 0 here, regardless of the report contents.
            result.SetTotalCount(0);
            return new CommandResult(result);
        }
    }
}
