/*
 * Lists the issues related to an issue, for inline display, straight from the issue repository
 * with no report builder. The caller's issue access levels are fetched first. The repository call
 * then receives the request, the caller's identity and user ids, a non-agent flag and those access
 * levels. The repository's result is returned as is, inside a CommandResult.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.QueryHandlers
{
    public class GetIssueRelatedIssueInlineListQueryHandler : IRequestHandler<GetIssueRelatedIssueInlineListQuery, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly ICallingUserService userService;
        private readonly UserConditionalGroupService conditionalService;

        public GetIssueRelatedIssueInlineListQueryHandler(DAOContext context, ICallingUserService userService, UserConditionalGroupService conditionalService)
        {
            this.context = context;
            this.userService = userService;
            this.conditionalService = conditionalService;
        }
        public async Task<ICommandResult> Handle(GetIssueRelatedIssueInlineListQuery request, CancellationToken cancellationToken)
        {
            // The access levels must be awaited before the repository call, since they are one of
            // its arguments.
            var userAccesses = await conditionalService.GetIssueDataAccessLevels();
            // The request is passed twice, in both the first and second parameter positions. The
            // third argument is the negation of UserIsAgent(), so it is true when the caller is
            // not an agent.
            var result = await context.IssueRepository.GetAllIssueRelatedIssueForListAsync(request, request, userService.IdentityId, userService.UserId, !userService.UserIsAgent(), userAccesses);
            return new CommandResult(result);
        }
    }
}
