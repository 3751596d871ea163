/*
 * Returns the ids of the issues that match a request, filtered for the calling user. Access levels
 * come from the conditional group service, and myIssues is set for callers who are not agents. The
 * id list is wrapped in a DataAccessResult and then in a CommandResult. No issue-level permission
 * check happens here.
 */
using MediatR;

using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.Isssue.QueryHandlers;

public class GetIssueIdsListQueryHandler(DAOContext context, ICallingUserService callingUserService, UserConditionalGroupService userConditionalGroupService) : IRequestHandler<GetIssueIdsListQuery, ICommandResult>
{
    private readonly DAOContext context = context;
    private readonly ICallingUserService callingUserService = callingUserService;
    private readonly UserConditionalGroupService userConditionalGroupService = userConditionalGroupService;

    public async Task<ICommandResult> Handle(GetIssueIdsListQuery request, CancellationToken cancellationToken)
    {
        var issueAccessLevels = await userConditionalGroupService.GetIssueDataAccessLevels();
        var result = new DataAccessResult<List<Guid>>(await context.IssueRepository.GetAllIdsAsync(request, callingUserService.UserId, myIssues: !callingUserService.UserIsAgent(), accessLevels: issueAccessLevels));

        return new CommandResult(result);
    }
}
