/*
 * Lists the open issues related to a given issue, but only for callers with read access to that
 * issue. A refused check returns Forbidden. Otherwise the repository result is placed directly in
 * a CommandResult without a DataAccessResult wrapper.
 */
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using MediatR;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.QueryHandlers
{
    public class GetAllOpenRelatedIssuesListQueryHandler : IRequestHandler<GetAllOpenRelatedIssuesListQuery, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly DataPermissionService permissionService;

        public GetAllOpenRelatedIssuesListQueryHandler(DAOContext context, DataPermissionService permissionService)
        {
            this.context = context;
            this.permissionService = permissionService;
        }

        public async Task<ICommandResult> Handle(GetAllOpenRelatedIssuesListQuery request, CancellationToken cancellationToken)
        {
            // Permission is checked against the requested issue only. No check on the related
            // issues themselves happens in this handler.
            if (!await permissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.IssueId, AccessLevel.Read))
            {
                return new CommandResult(ResultStatus.Forbidden);
            }

            // The repository's output is passed to CommandResult as it is.
            return new CommandResult(await this.context.IssueRepository.GetAllOpenedRelatedWithIssue(request.IssueId));
        }
    }
}
