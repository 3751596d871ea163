/*
 * Produces SLA analysis report rows for issues, limited by the issue data access levels that
 * UserConditionalGroupService supplies. The levels are fetched first and then handed to
 * ServiceDeskCustomReportDataBuilder together with the request and its Aggregate grouping. The
 * builder's rows are returned wrapped in a command result.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Reports;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Reports.ReportData;
using Pelbefen.Web.DTO.Reports.ReportData.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueWorkLog.QueryHandlers
{
    public class GetIssueSLAAnalysisReportDataListQueryHandler : MediatR.IRequestHandler<GetIssueSLAAnalysisReportDataListQuery, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly ICallingUserService userService;
        private readonly UserConditionalGroupService conditionalService;
        public GetIssueSLAAnalysisReportDataListQueryHandler(DAOContext context, ICallingUserService userService, UserConditionalGroupService conditionalService)
        {
            this.context = context;
            this.userService = userService;
            this.conditionalService = conditionalService;
        }
        public async Task<ICommandResult> Handle(GetIssueSLAAnalysisReportDataListQuery request, CancellationToken cancellationToken)
        {
            // The access levels have to be awaited before the builder call because the builder
            // takes them as an argument.
            List<IssueDataAccessLevel> accessLevels = await this.conditionalService.GetIssueDataAccessLevels();

            var rb = new ServiceDeskCustomReportDataBuilder(context, userService);
            var result = new DataAccessResult<IssueSLAAnalysisDto>(await rb.IssueSLAAnalysisData(request, request.Aggregate, accessLevels));
            // The total count on the returned result is set to zero rather than taken from the
            // number of rows.
            result.SetTotalCount(0);
            return new CommandResult(result);
        }
    }
}
