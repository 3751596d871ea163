/*
 * Lists planned changes from the issue repository, limited by dates and a configuration item
 * filter. The caller's issue access levels are fetched first. They are then given to
 * GetAllPlannedChangesAsync, along with the request, the caller's identity and user ids, and a
 * non-agent flag. The repository's result is returned unchanged in a CommandResult.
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
    public class GetPlannedChangesListQueryHandler : IRequestHandler<GetPlannedChangesListQuery, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly ICallingUserService userService;
        private readonly UserConditionalGroupService conditionalService;
        public GetPlannedChangesListQueryHandler(DAOContext context, ICallingUserService userService, UserConditionalGroupService conditionalService)
        {
            this.context = context;
            this.userService = userService;
            this.conditionalService = conditionalService;
        }
        public async Task<ICommandResult> Handle(GetPlannedChangesListQuery request, CancellationToken cancellationToken)
        {
            // The access levels are awaited first because the repository call takes them as an
            // argument.
            var userAccesses = await conditionalService.GetIssueDataAccessLevels();
            // The non-agent flag is the negation of UserIsAgent(). StartDate, EndDate and the
            // configuration item filter are taken from the request and passed in that order after
            // the access levels.
            var result = await context.IssueRepository.GetAllPlannedChangesAsync(request, userService.IdentityId, userService.UserId, !userService.UserIsAgent(), userAccesses, request.StartDate, request.EndDate, request.СonfigurationItemFilter);
            return new CommandResult(result);
        }
    }
}
