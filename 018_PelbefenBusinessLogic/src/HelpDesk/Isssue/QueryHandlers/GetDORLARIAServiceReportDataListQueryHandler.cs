/*
 * Answers a DORLARIA report query by building the report rows and returning them as a list result
 * inside a CommandResult.
 */
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Reports;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Reports.ReportData.Queries;
using MediatR;

namespace Pelbefen.BusinessLogic.HelpDesk.Isssue.QueryHandlers
{
    /// <summary>
    /// Builds the DORLARIA service report rows through ServiceDeskCustomReportDataBuilder; no
    /// per-ticket permission check is made here.
    /// </summary>
    public class GetDORLARIAServiceReportDataListQueryHandler : IRequestHandler<GetDORLARIAServiceReportDataListQuery, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly ICallingUserService userService;

        public GetDORLARIAServiceReportDataListQueryHandler(DAOContext context, ICallingUserService userService)
        {
            this.context = context;
            this.userService = userService;
        }

        /// <summary>
        /// A new builder is created on every call from the handler's context and calling user, so
        /// no report state carries over between requests.
        /// </summary>
        public async Task<ICommandResult> Handle(GetDORLARIAServiceReportDataListQuery request, CancellationToken cancellationToken)
        {
            var result = new ServiceDeskCustomReportDataBuilder(this.context, this.userService);
            // The request is passed to the builder together with a null second argument, and the
            // awaited rows are wrapped in a DataAccessResult of DORLARIAServiceReportDataDto.
            var listResult = new DataAccessResult<Web.DTO.Reports.ReportData.DORLARIAServiceReportDataDto>(await result.DORLARIAServiceReport(request, null));
            // The total count is fixed at 0 regardless of how many rows came back.
            listResult.SetTotalCount(0);
            return new CommandResult(listResult);
        }
    }
}
