/*
 * Closes a help-desk ticket in response to a mediator request. The ticket is loaded without
 * tracking and used only for the checks: read permission, existence, and that it is neither
 * confirmed nor closed. The closing itself is delegated to CloseIssueAction, which receives the
 * ticket id, the requested status and attribute values, the shared context and the service
 * provider. Any exception thrown while closing is logged and turned into a CommandResult status.
 */
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.CommandHandlers;

public class CloseIssueCommandHandler(DAOContext context, IServiceProvider serviceProvider, DataPermissionService dataPermissionService, IStringLocalizer<SharedResource> localizer) : IRequestHandler<CloseIssueCommand, ICommandResult>
{
    private readonly DAOContext context = context;
    private readonly IServiceProvider serviceProvider = serviceProvider;
    private readonly DataPermissionService dataPermissionService = dataPermissionService;
    private readonly IStringLocalizer<SharedResource> localizer = localizer;
    /// <summary>
    /// These services are taken from the provider once, when the handler is constructed, rather
    /// than injected through the constructor.
    /// </summary>
    private readonly ICallingUserService callingUserService = serviceProvider.GetService<ICallingUserService>()!;
    private readonly IssueHistoryService historyService = ((IssueHistoryService)serviceProvider.GetService(typeof(IssueHistoryService))!);
    private readonly ILogger<CloseIssueCommandHandler> logger = serviceProvider.GetService<ILogger<CloseIssueCommandHandler>>()!;

    public async Task<ICommandResult> Handle(CloseIssueCommand request, CancellationToken cancellationToken)
    {
        // The no-tracking copy is only read for the checks below; CloseIssueAction gets the id,
        // not this entity.
        var issueResult = await context.IssueRepository.GetAsNoTrackingAsync(request.Id);
        var issue = issueResult.Data.FirstOrDefault();

        // The permission check runs before the existence check, so a caller without read access
        // gets Forbidden before NotFound is considered.
        if (!await dataPermissionService.IsAccessibleAsync(issue, AccessLevel.Read))
        {
            return new CommandResult(ResultStatus.Forbidden);
        }

        if (issue == null)
        {
            return new CommandResult(ResultStatus.NotFound, $"Ticket with ID {request.Id} does not exist!");
        }

        // Confirmed is tested before closed, so a ticket that is both gets the "already confirmed"
        // message. The "{0}" in the localized template is filled with the ticket number by plain
        // string replacement.
        if (issue.IsConfirmed())
        {
            return new CommandResult(ResultStatus.Conflict, localizer["Ticket with number {0} is already confirmed!"].Value.Replace("{0}", issue.Number));
        }
        if (issue.IsClosed())
        {
            return new CommandResult(ResultStatus.Conflict, localizer["Ticket with number {0} is already closed!"].Value.Replace("{0}", issue.Number));
        }
        try
        {
            // Status and attribute values from the request are passed unchanged to the action.
            var action = new CloseIssueAction(request.Id, new CloseIssueActionParams { IssueStatusId = request.IssueStatusId, AttributeValueList = request.AttributeValueList }, context, callingUserService, serviceProvider);
            await action.DoActionAsync();
        }
        catch (HttpException hex) when (hex.HResult == 403)
        {
            logger.LogError(hex, "Ticket closing problem!");
            return new CommandResult(ResultStatus.Forbidden, hex.Message);
        }
        catch (HttpException hex)
        {
            logger.LogError(hex, "Ticket closing problem!");
            return new CommandResult((ResultStatus)hex.HResult, hex.Message);
        }
        catch (Exception ex)
        {
            logger.LogError(ex, "Ticket closing problem!");
            return new CommandResult(ResultStatus.InternalServerError, ex.Message);
        }

        return new CommandResult { CommandStatus = ResultStatus.OK };

    }

    /// <summary>
    /// Only values whose AttributeId matches a definition are applied. The index increases only for
    /// applied values, so with three values where the second is unknown, the indexes 0 and 1 are
    /// passed.
    /// </summary>
    private void MapAttributes(Issue issue, List<Web.DTO.CMDB.AttributeDefinition.AttributeValueForManipulationDto> attributeValues, List<AttributeDefinition> issueAttributes)
    {
        var i = 0;
        foreach (var attributeValue in attributeValues)
        {
            var attribute = issueAttributes.Where(x => x.Id == attributeValue.AttributeId).FirstOrDefault();
            if (attribute != null)
            {
                issue.UpdateAttributeValue(attribute, attributeValue, i++);
            }
        }
    }
}
