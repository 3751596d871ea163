/*
 * Builds the in-time SLA-expired report. The caller's issue access levels are fetched first. A
 * two-argument ServiceDeskReportDataBuilder then gets the request, its aggregate, its
 * sub-aggregate and those levels. The nullable-typed result is wrapped in a DataAccessResult with
 * its total count set to 0.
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
    public class GetReportInTimeSLAExpiredDataListQueryHandler : IRequestHandler<GetReportInTimeSLAExpiredDataListQuery, ICommandResult>
    {
        /// <summary>
        /// These fields use an underscore prefix, while most sibling handlers use plain names with
        /// this.
        /// </summary>
        private readonly DAOContext _context;
        private readonly ICallingUserService _userService;
        private readonly UserConditionalGroupService _conditionalService;

        public GetReportInTimeSLAExpiredDataListQueryHandler(DAOContext context, ICallingUserService userService, UserConditionalGroupService conditionalService)
        {
            _context = context;
            _userService = userService;
            _conditionalService = conditionalService;
        }
        public async Task<ICommandResult> Handle(GetReportInTimeSLAExpiredDataListQuery request, CancellationToken cancellationToken)
        {
            // Levels come from the conditional service per call; the builder is never given the
            // service itself.
            List<IssueDataAccessLevel> userAccesses = await _conditionalService.GetIssueDataAccessLevels();
            var builder = new ServiceDeskReportDataBuilder(_context, _userService);
            // GetValueOrDefault replaces a missing Aggregate with its type's default. SubAggregate
            // is forwarded unchanged and may be null.
            DataAccessResult<IssuesReportInTimeSLAExpiredDataDto?> result = new DataAccessResult<IssuesReportInTimeSLAExpiredDataDto?>(await builder.GetReportInTimeSLAExpiredData(request, request.Aggregate.GetValueOrDefault(), request.SubAggregate, userAccesses));
            // The total count is a fixed 0.
            result.SetTotalCount(0);
            return new CommandResult(result);
        }
    }
}
