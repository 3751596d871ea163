/*
 * Builds the SLA average time report. It does not fetch access levels. Instead it passes the
 * caller's user id and a non-agent flag to the builder, along with the request, aggregate and
 * sub-aggregate. The nullable-typed result is wrapped in a DataAccessResult with its total count
 * set to 0.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Reports;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Reports.ReportData;
using Pelbefen.Web.DTO.Reports.ReportData.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.QueryHandlers
{
    public class GetReportSLAAverageTimeDataListQueryHandler : IRequestHandler<GetReportSLAAverageTimeDataListQuery, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly ICallingUserService userService;

        public GetReportSLAAverageTimeDataListQueryHandler(DAOContext context, ICallingUserService userService)
        {
            this.context = context;
            this.userService = userService;
        }
        /// <summary>
        /// Only the context and calling user are needed; no conditional group service is injected.
        /// </summary>
        public async Task<ICommandResult> Handle(GetReportSLAAverageTimeDataListQuery request, CancellationToken cancellationToken)
       {
            var builder = new ServiceDeskReportDataBuilder(context, userService);
            // GetValueOrDefault turns a missing Aggregate into its type's default, and
            // SubAggregate passes through as is. The last argument is true when the caller is not
            // an agent.
            DataAccessResult<IssueSLAAverageTimeDataDto?> result = new DataAccessResult<IssueSLAAverageTimeDataDto?>(await builder.GetReportSLAAverageTime(request, request.Aggregate.GetValueOrDefault(), request.SubAggregate, userService.UserId, !userService.UserIsAgent()));
            // The total count is set to 0.
            result.SetTotalCount(0);
            return new CommandResult(result);
        }
    }
}
