/*
 * Builds the expired SLA report. The caller's issue access levels are fetched first. A
 * two-argument ServiceDeskReportDataBuilder's GetReportExpiredSLAData then gets the request, its
 * aggregate and sub-aggregate, and those levels. The nullable-typed result is wrapped in a
 * DataAccessResult with a total count of 0.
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
    public class GetReportSLAExpiredDataListQueryHandler : IRequestHandler<GetReportSLAExpiredDataListQuery, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly ICallingUserService userService;
        private readonly UserConditionalGroupService conditionalService;

        public GetReportSLAExpiredDataListQueryHandler(DAOContext context, ICallingUserService userService, UserConditionalGroupService conditionalService)
        {
            this.context = context;
            this.userService = userService;
            this.conditionalService = conditionalService;
        }
        public async Task<ICommandResult> Handle(GetReportSLAExpiredDataListQuery request, CancellationToken cancellationToken)
        {
            // Levels are fetched anew for each request and handed to the builder call, not to its
            // constructor.
            List<IssueDataAccessLevel> userAccesses = await conditionalService.GetIssueDataAccessLevels();
            var builder = new ServiceDeskReportDataBuilder(context, userService);
            // GetValueOrDefault replaces a missing Aggregate with its type's default, while
            // SubAggregate is forwarded even when null. The DTO type argument is nullable, so a
            // null report can be wrapped.
            DataAccessResult<IssueSLAExpiredDataDto?> result = new DataAccessResult<IssueSLAExpiredDataDto?>(await builder.GetReportExpiredSLAData(request, request.Aggregate.GetValueOrDefault(), request.SubAggregate, userAccesses));
            // The total count is always 0 rather than a count of the report rows.
            result.SetTotalCount(0);
            return new CommandResult(result);
        }
    }
}
