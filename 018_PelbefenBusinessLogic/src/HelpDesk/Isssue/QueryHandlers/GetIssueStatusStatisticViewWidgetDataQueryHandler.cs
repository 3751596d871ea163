/*
 * Returns the status-statistics widget data for one issue, but only to callers with read access to
 * that issue. The request is handed whole to the issue repository, and its rows are wrapped in a
 * DataAccessResult inside a CommandResult.
 */
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using MediatR;

namespace Pelbefen.BusinessLogic.HelpDesk.Isssue.QueryHandlers
{
    public class GetIssueStatusStatisticViewWidgetDataQueryHandler : IRequestHandler<GetIssueStatusStatisticViewWidgetDataQuery, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly ICallingUserService userService;
        private readonly DataPermissionService dataPermissionService;

        public GetIssueStatusStatisticViewWidgetDataQueryHandler(DAOContext context, ICallingUserService userService, DataPermissionService dataPermissionService)
        {
            this.context = context;
            this.userService = userService;
            this.dataPermissionService = dataPermissionService;
        }

        public async Task<ICommandResult> Handle(GetIssueStatusStatisticViewWidgetDataQuery request, CancellationToken cancellationToken)
        {
            // Read access is enough here, unlike the state-change handlers, which require write
            // access. A refusal returns Forbidden before any data is queried.
            if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.IssueId, AccessLevel.Read))
            {
                return new CommandResult(ResultStatus.Forbidden);
            }

            // There is no separate existence check, so an id accepted by the permission service
            // goes straight to the repository.
            var listResult = await this.context.IssueRepository.GetIssueStatusStatisticViewWidgetData(request);

            // The repository rows are typed as IssueStatusStatisticViewWidgetDto in the list
            // result.
            return new CommandResult(new DataAccessResult<IssueStatusStatisticViewWidgetDto>(listResult));
        }
    }
}
