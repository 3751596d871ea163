/*
 * Builds the SLA percentage report. The caller's issue access levels are fetched first. A
 * two-argument ServiceDeskReportDataBuilder's GetReportSLAPercentageData then gets the request,
 * its aggregate and sub-aggregate, and those levels. The nullable-typed result is wrapped in a
 * DataAccessResult whose total count is set to 0.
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
    public class GetReportSLAPercentageDataListQueryHandler : IRequestHandler<GetReportSLAPercentageDataListQuery, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly ICallingUserService userService;
        private readonly UserConditionalGroupService conditionalService;

        public GetReportSLAPercentageDataListQueryHandler(DAOContext context, ICallingUserService userService, UserConditionalGroupService conditionalService)
        {
            this.context = context;
            this.userService = userService;
            this.conditionalService = conditionalService;
        }
        public async Task<ICommandResult> Handle(GetReportSLAPercentageDataListQuery request, CancellationToken cancellationToken)
        {
            // The access levels must be ready before the builder call, which takes them as its
            // last argument.
            List<IssueDataAccessLevel> userAccesses = await conditionalService.GetIssueDataAccessLevels();
            var builder = new ServiceDeskReportDataBuilder(context, userService);
            // A missing Aggregate becomes its type's default through GetValueOrDefault.
            // SubAggregate is passed as is, and the nullable DTO type lets a null report be
            // wrapped.
            DataAccessResult<IssueSLAPercentageDataDto?> result = new DataAccessResult<IssueSLAPercentageDataDto?>(await builder.GetReportSLAPercentageData(request, request.Aggregate.GetValueOrDefault(), request.SubAggregate, userAccesses));
            // The total count is fixed at 0.
            result.SetTotalCount(0);
            return new CommandResult(result);
        }
    }
}
