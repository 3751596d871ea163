/*
 * Answers a Soltevo assignee open/close report query by building the report rows and returning
 * them as a list result inside a CommandResult.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Reports;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Reports.ReportData.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.QueryHandlers
{
    /// <summary>
    /// Builds the Soltevo assignee open/close report rows via ServiceDeskCustomReportDataBuilder,
    /// with no per-ticket permission check.
    /// </summary>
    public class GetSoltevoAssigneePersonIssueOpenCloseReportDataListQueryHandler : IRequestHandler<GetSoltevoAssigneePersonIssueOpenCloseReportDataListQuery, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly ICallingUserService callingUserService;

        public GetSoltevoAssigneePersonIssueOpenCloseReportDataListQueryHandler(DAOContext context, ICallingUserService callingUserService)
        {
            this.context = context;
            this.callingUserService = callingUserService;
        }

        /// <summary>
        /// The handler keeps no state of its own beyond the context and the calling user, and a new
        /// builder is created for each request.
        /// </summary>
        public async Task<ICommandResult> Handle(GetSoltevoAssigneePersonIssueOpenCloseReportDataListQuery request, CancellationToken cancellationToken)
        {
            var result = new ServiceDeskCustomReportDataBuilder(this.context, this.callingUserService);
            // The request and a null second argument go to the builder, and the awaited rows are
            // wrapped in a DataAccessResult typed to SoltevoAssigneePersonIssueOpenCloseReportDto.
            var listResult = new DataAccessResult<Web.DTO.Reports.ReportData.SoltevoAssigneePersonIssueOpenCloseReportDto>(await result.SoltevoAssigneePersonIssueOpenCloseReport(request, null));
            // The total count is always set to 0 instead of the row count, so nothing downstream
            // can read the list size from it.
            listResult.SetTotalCount(0);
            return new CommandResult(listResult);
        }
    }
}
