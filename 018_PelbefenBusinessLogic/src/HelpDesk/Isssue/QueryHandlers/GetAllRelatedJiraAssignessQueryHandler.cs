/*
 * Returns the Jira assignees that the repository links to one issue, after the data-permission
 * service confirms the caller may access that issue. An allowed call wraps the repository result
 * in a CommandResult with status OK.
 */
using AutoMapper;

using MediatR;

using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;


namespace Pelbefen.BusinessLogic.HelpDesk.Isssue.QueryHandlers;

public class GetAllRelatedJiraAssignessQueryHandler(
        DAOContext context,
        IMapper mapper,
        DataPermissionService dataPermissionService) : IRequestHandler<GetAllRelatedJiraAssignessQuery, ICommandResult>
{
    private readonly DAOContext context = context;
    private readonly IMapper mapper = mapper;
    private readonly DataPermissionService dataPermissionService = dataPermissionService;


    public async Task<ICommandResult> Handle(GetAllRelatedJiraAssignessQuery request, CancellationToken cancellationToken)
    {
        // A refused call returns null rather than a 403 result, so callers must check for null
        // before reading Data.
        if(!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.IssueId))
        {
            return null;
        }
        else
        {
            var issues = await context.IssueRepository.GetAllRelatedJiraAssigness(request.IssueId);
            return new CommandResult
            {
                Data = issues,
                CommandStatus = Utilities.ResultStatus.OK
            };
        }
    }
}
