/*
 * Runs the inline global issue search for the calling user. The caller's issue data access levels
 * are fetched first. The whole request, the caller's identity id and user id, a flag that is true
 * for non-agents, and those levels are then passed to GetAllForGlobalSearchAsync. The repository
 * result is returned as it is inside a CommandResult, with no total-count override.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.QueryHandlers;

public class GetIssueGlobalSearchInlineListQueryHandler : IRequestHandler<GetIssueGlobalSearchInlineListQuery, ICommandResult>
{
    private readonly DAOContext context;
    private readonly ICallingUserService userService;
    private readonly UserConditionalGroupService conditionalService;

    public GetIssueGlobalSearchInlineListQueryHandler(DAOContext context, ICallingUserService userService, UserConditionalGroupService conditionalService)
    {
        this.context = context;
        this.userService = userService;
        this.conditionalService = conditionalService;
    }

    public async System.Threading.Tasks.Task<ICommandResult> Handle(GetIssueGlobalSearchInlineListQuery request, System.Threading.CancellationToken cancellationToken)
    {
        var accessLevels = await conditionalService.GetIssueDataAccessLevels();

        // The third argument is inverted: an agent sends false and any other user sends true, so
        // the repository receives a non-agent flag.
        var uow = await context.IssueRepository.GetAllForGlobalSearchAsync(request, userService.IdentityId, userService.UserId, !userService.UserIsAgent(), accessLevels);

        return new CommandResult(uow);
    }
}
