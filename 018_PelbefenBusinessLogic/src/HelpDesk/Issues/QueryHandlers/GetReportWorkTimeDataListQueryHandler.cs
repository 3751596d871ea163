/*
 * Returns the work time report straight from the issue repository, with no report builder and no
 * access-level lookup. It passes the request, its aggregate, its unit type, the caller's user id
 * and a non-agent flag, then wraps the repository result in a CommandResult.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Reports.ReportData.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.QueryHandlers
{
    public class GetReportWorkTimeDataListQueryHandler : IRequestHandler<GetReportWorkTimeDataListQuery, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly ICallingUserService userService;

        public GetReportWorkTimeDataListQueryHandler(DAOContext context, ICallingUserService userService)
        {
            this.context = context;
            this.userService = userService;
        }
        public async Task<ICommandResult> Handle(GetReportWorkTimeDataListQuery request, CancellationToken cancellationToken)
        {
            // GetValueOrDefault gives a missing Aggregate its type's default, and UnitType is
            // forwarded unchanged. The last argument is true only when UserIsAgent() is false.
            var result = await context.IssueRepository.GetReportWorkTime(request, request.Aggregate.GetValueOrDefault(), request.UnitType, userService.UserId, !userService.UserIsAgent());
            return new CommandResult(result);
        }
    }
}
