/*
 * Answers the inline issue list query by fetching the caller's issue access levels and passing
 * them, along with the caller's identity id, user id and agent flag, to the issue repository's
 * list method. It then wraps what the repository returns in a CommandResult.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.QueryHandlers
{
    public class GetIssueListInlineListQueryHandler : IRequestHandler<GetIssueListInlineListQuery, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly ICallingUserService userService;
        private readonly UserConditionalGroupService conditionalService;
        public GetIssueListInlineListQueryHandler(DAOContext context, ICallingUserService userService, UserConditionalGroupService conditionalService)
        {
            this.context = context;
            this.userService = userService;
            this.conditionalService = conditionalService;
        }

        public async Task<ICommandResult> Handle(GetIssueListInlineListQuery request, CancellationToken cancellationToken)
        {
            var levels = await this.conditionalService.GetIssueDataAccessLevels();
            // The request is passed as both arguments, and the flag given is the negation of
            // UserIsAgent, whereas the grid handler's grid query passes UserIsAgent unnegated.
            return new CommandResult(await this.context.IssueRepository.GetAllForListAsync(request, request, userService.IdentityId, userService.UserId, !userService.UserIsAgent(), levels));
        }
    }
}
