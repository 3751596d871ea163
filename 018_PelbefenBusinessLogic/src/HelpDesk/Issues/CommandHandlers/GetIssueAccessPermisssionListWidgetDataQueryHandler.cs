/*
 * Returns the access permission list widget data for one issue. The caller must have Read access
 * to the issue, or the result is Forbidden and no repository query runs. The request's
 * WithIssueCustomAttributes flag is passed through to the repository, which decides whether custom
 * attributes are included. The data is wrapped in a DataAccessResult and then in a CommandResult.
 */
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using MediatR;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.CommandHandlers
{
    public class GetIssueAccessPermisssionListWidgetDataQueryHandler : IRequestHandler<GetIssueAccessPermisssionListWidgetDataQuery, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly ICallingUserService userService;
        private readonly DataPermissionService dataPermissionService;

        public GetIssueAccessPermisssionListWidgetDataQueryHandler(DAOContext context, ICallingUserService userService, DataPermissionService dataPermissionService)
        {
            this.context = context;
            this.userService = userService;
            this.dataPermissionService = dataPermissionService;
        }

        public async Task<ICommandResult> Handle(GetIssueAccessPermisssionListWidgetDataQuery request, CancellationToken cancellationToken)
        {
            // Only Read access is required, the same level as the comparison widget.
            if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.IssueId, AccessLevel.Read))
            {
                return new CommandResult(ResultStatus.Forbidden);
            }
            // The handler only forwards WithIssueCustomAttributes; it does not change or check it.
            var data = await context.IssueRepository.GetIssueAccessPermisssionListWidgetData(request.IssueId, request.WithIssueCustomAttributes);

            var result = new DataAccessResult<IssueAccessPermisssionListWidgetDataDto>(data);

            return new CommandResult(result);
        }
    }
}
