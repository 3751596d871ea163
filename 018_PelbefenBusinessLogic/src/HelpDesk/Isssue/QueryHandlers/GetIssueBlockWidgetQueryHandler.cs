/*
 * Loads the block-widget data for one issue after a data-permission check, and answers 403 when
 * the caller may not access the issue. When the request asks for a Jira link and the widget
 * already holds a Jira key, a JiraService is built from the context and logger and then
 * initialized. That service is asked for the issue, and the key Jira returns replaces the stored
 * key. The widget is then wrapped in a DataAccessResult inside the CommandResult.
 */
using AutoMapper;

using Microsoft.Extensions.Logging;

using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.Jira;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using Microsoft.AspNetCore.Http;

namespace Pelbefen.BusinessLogic.HelpDesk.Isssue.QueryHandlers;

public class GetIssueBlockWidgetQueryHandler(
    DAOContext context,
    IMapper mapper,
    DataPermissionService dataPermissionService, ILogger<GetIssueBlockWidgetQueryHandler> logger) : GetQueryHandler<GetIssueBlockWidgetQuery, Issue>(context, mapper)
{
    private readonly DataPermissionService dataPermissionService = dataPermissionService;
    private readonly ILogger<GetIssueBlockWidgetQueryHandler> logger = logger;

    protected override IReadDAORepository<Issue> GetReadDAORepository()
    {
        return _context.IssueRepository;
    }

    public override async Task<ICommandResult> Handle(GetIssueBlockWidgetQuery request, CancellationToken cancellationToken)
    {
        if(!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.IssueId))
        {
            return new CommandResult((ResultStatus)StatusCodes.Status403Forbidden);
        }
        else
        {
            var result = await _context.IssueRepository.GetIssueBlockWidget(request);
            // Jira is contacted only when both conditions hold, so a widget without a key or a
            // request without ShowJiraIssueLink makes no remote call.
            if(request.ShowJiraIssueLink && !string.IsNullOrEmpty(result.JiraIssueKey))
            {
                // Initialize must finish before Issues is used; the instance it returns is the one
                // queried below.
                JiraService jiraService = await new JiraService(_context, logger).Initialize();

                var jiraIssue = await jiraService.Issues.GetAsync(result.JiraIssueKey);
                // If Jira returns no issue, the key loaded from the repository is kept unchanged.
                if(jiraIssue != null)
                {
                    result.JiraIssueKey = jiraIssue.Key.Value;
                }
            }
            return new CommandResult(new DataAccessResult<IssueWidgetBlockDto>(result));
        }
    }

}
