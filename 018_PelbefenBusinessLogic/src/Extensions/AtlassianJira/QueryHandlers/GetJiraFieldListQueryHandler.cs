/*
 * Lists every Jira custom field as a SelectListItem, with the field name as the text and the field
 * id as a string value. It uses the Jira client exposed by an initialized JiraService. Any
 * exception, whether from initialization or from the Jira call, is caught and returned as an
 * InternalServerError result that carries the exception text instead of being thrown.
 */
using MediatR;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.Jira;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Atlassian.Jira;
using Pelbefen.BusinessLogic.Extensions.Services;
using Pelbefen.Web.DTO.Extensions.Jira.Queries;
using Microsoft.AspNetCore.Mvc.Rendering;


namespace Pelbefen.BusinessLogic.Extensions.AtlassianJira.QueryHandlers;

/// <summary>
/// Handles the retrieval of all custom field definitions from Jira, returned as select list items.
/// </summary>
public class GetJiraFieldListQueryHandler : IRequestHandler<GetJiraFieldListQuery, ICommandResult>
{
    private readonly DAOContext context;
    private readonly ILogger<GetJiraFieldListQueryHandler> logger;

    public GetJiraFieldListQueryHandler(DAOContext context, ILogger<GetJiraFieldListQueryHandler> logger)
    {
        this.context = context;
        this.logger = logger;
    }

    /// <summary>
    /// Retrieves all Jira custom fields and projects them as a list of <see cref="SelectListItem"/> objects.
    /// </summary>
    public async Task<ICommandResult> Handle(GetJiraFieldListQuery request, CancellationToken cancellationToken)
    {
        try
        {
            var jiraService = await new JiraService(this.context, this.logger).Initialize();
            // ConvertAll maps each field to one dropdown entry, so a field named Team becomes an
            // entry with text Team and the field's id as its value. Only this Jira call receives
            // the cancellation token.
            var items = (await jiraService.Jira.Fields.GetCustomFieldsAsync(cancellationToken)).ToList().ConvertAll(x => new SelectListItem(x.Name, x.Id.ToString()));
            return new CommandResult { Data = items, CommandStatus = ResultStatus.OK };
        }
        catch (Exception e)
        {
            // e.ToString() carries the exception type and stack trace as well as the message.
            return new CommandResult(ResultStatus.InternalServerError, e.ToString());
        }
    }
}
