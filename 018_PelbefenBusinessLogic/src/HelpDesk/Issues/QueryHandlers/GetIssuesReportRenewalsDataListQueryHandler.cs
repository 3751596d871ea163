/*
 * Returns the renewals report from a ServiceDeskReportDataBuilder built with the context and
 * calling user only. No access levels are fetched and no conditional service is injected. The
 * builder gets the request, the request's aggregate and null. Its result goes straight into a
 * CommandResult, with no DataAccessResult wrapping.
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
    public class GetIssuesReportRenewalsDataListQueryHandler : IRequestHandler<GetIssuesReportRenewalsDataListQuery, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly ICallingUserService userService;

        public GetIssuesReportRenewalsDataListQueryHandler(DAOContext context, ICallingUserService userService)
        {
            this.context = context;
            this.userService = userService;
        }
        /// <summary>
        /// Unlike most report handlers here, this one does no access-level lookup before building
        /// the report.
        /// </summary>
        public async Task<ICommandResult> Handle(GetIssuesReportRenewalsDataListQuery request, CancellationToken cancellationToken)
        {
            var builder = new ServiceDeskReportDataBuilder(context, userService);
            // Aggregate is forwarded as is, without GetValueOrDefault, so a null reaches the
            // builder unchanged. The third argument is always null.
            return new CommandResult(await builder.GetIssuesReportRenewals(request, request.Aggregate, null));
        }
    }
}
