/*
 * Lists the issues related to one asset, limited by the calling user's issue data access levels.
 * The levels are fetched first. They are then passed to the repository with the request, the asset
 * id and the caller's id, and the repository result is wrapped directly in a CommandResult. No
 * issue-level permission check happens here.
 */
using MediatR;

using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.Isssue.QueryHandlers;

public class GetAllRelatedToAssetListQueryHandler(
    DAOContext context,
    ICallingUserService userService,
    UserConditionalGroupService userConditionalGroupService) : IRequestHandler<GetAllRelatedToAssetListQuery, ICommandResult>
{
    private readonly DAOContext context = context;
    private readonly ICallingUserService userService = userService;
    private readonly UserConditionalGroupService userConditionalGroupService = userConditionalGroupService;

    public async Task<ICommandResult> Handle(GetAllRelatedToAssetListQuery request, CancellationToken cancellationToken)
    {
        // Awaited before the repository call because the levels are one of its arguments.
        var issueAccessLevels = await userConditionalGroupService.GetIssueDataAccessLevels();
        return new CommandResult(await context.IssueRepository.GetAllRelatedWithAsset(request, request.AssetId, userService.UserId, issueAccessLevels));
    }
}
