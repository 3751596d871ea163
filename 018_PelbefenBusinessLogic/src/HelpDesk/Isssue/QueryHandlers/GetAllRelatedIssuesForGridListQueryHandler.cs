/*
 * Answers a grid-list request for issues associated with one issue, but only after the
 * data-permission service confirms that the caller may access that issue. On refusal it returns a
 * 403 status and never queries the repository. Otherwise it loads the caller's issue data access
 * levels. It then passes them to the repository query, together with the issue id, the type and
 * category system codes, the whole request and the caller's id.
 */
using AutoMapper;

using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using Microsoft.AspNetCore.Http;

namespace Pelbefen.BusinessLogic.HelpDesk.Isssue.QueryHandlers;

public class GetAllRelatedIssuesForGridListQueryHandler(
    DAOContext context,
    IMapper mapper,
    DataPermissionService dataPermissionService,
    ICallingUserService userService,
    UserConditionalGroupService conditionalService) : GetListQueryHandler<GetAllRelatedIssuesForGridListQuery, Issue, IssueGridInlineDto>(context, mapper)
{
    private readonly DataPermissionService dataPermissionService = dataPermissionService;
    private readonly ICallingUserService userService = userService;
    private readonly UserConditionalGroupService conditionalService = conditionalService;

    /// <summary>
    /// Supplies the issue repository that the generic list handler base needs; Handle below calls
    /// the same repository directly.
    /// </summary>
    protected override IReadDAORepository<Issue> GetReadDAORepository()
    {
        return _context.IssueRepository;
    }

    public override async Task<ICommandResult> Handle(GetAllRelatedIssuesForGridListQuery request, CancellationToken cancellationToken)
    {
        if(!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.IssueId))
        {
            return new CommandResult((ResultStatus)StatusCodes.Status403Forbidden);
        }
        else
        {
            var issueAccessLevels = await conditionalService.GetIssueDataAccessLevels();
            // myIssues is true exactly when the caller is not an agent, so non-agents send a
            // different request to the repository than agents do.
            var issues = await _context.IssueRepository.GetAllAssociatedWithIssueForGridAsync(request.IssueId, request.IssueTypeSystemCode, request.IssueCategorySystemCode,  request, userService.UserId, myIssues: !userService.UserIsAgent(), accessLevels: issueAccessLevels);
            return new CommandResult(issues);
        }
    }
}
