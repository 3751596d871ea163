/*
 * Loads the inline issue work log grid, narrowed by the work log access levels from
 * UserConditionalGroupService. When the request carries a report id, ServiceDeskReportDataBuilder
 * first resolves the work log ids behind the chosen report group and sub-group under the same
 * access levels. The repository then builds the grid from the request, the levels and those ids.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Reports;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueWorkLog.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueWorkLog.QueryHandlers
{
    /// <summary>
    /// Returns the work log grid restricted to the caller's work log access rights; for a report,
    /// to the work logs the report counts in the given group and sub-group.
    /// </summary>
    public class GetIssueWorkLogGridInlineListQueryHandler : IRequestHandler<GetIssueWorkLogGridInlineListQuery, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly UserConditionalGroupService conditionalService;
        private readonly ICallingUserService userService;

        public GetIssueWorkLogGridInlineListQueryHandler(DAOContext context, UserConditionalGroupService conditionalService, ICallingUserService userService)
        {
            this.context = context;
            this.conditionalService = conditionalService;
            this.userService = userService;
        }

        public async Task<ICommandResult> Handle(GetIssueWorkLogGridInlineListQuery request, CancellationToken cancellationToken)
        {
            // The levels are loaded once and used twice, both for resolving the report's work log
            // ids and for the grid query itself, so both steps apply the same rights.
            List<WorkLogDataAccessLevel> accessLevels = await this.conditionalService.GetWorkLogDataAccessLevel();
            // Without a report id the builder is never called and null goes to GetAllForGrid as
            // the id list. With one, the grouping and sub-grouping object ids select which group's
            // work logs are returned.
            var ids = request.ReportId is Guid reportId
                ? await new ServiceDeskReportDataBuilder(context, userService).GetReportWorkTimeGroupWorkLogIds(reportId, request.ReportGroupingObjectId, request.ReportSubGroupingObjectId, accessLevels)
                : null;
            return new CommandResult(await this.context.IssueWorkLogRepository.GetAllForGrid(request, accessLevels, ids));
        }
    }
}
