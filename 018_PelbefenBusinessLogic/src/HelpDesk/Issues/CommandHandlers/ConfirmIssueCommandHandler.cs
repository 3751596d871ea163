/*
 * Confirms a ticket that is already closed. The caller needs read permission, and the ticket must
 * be closed and not yet confirmed. Confirmation is done by IssueConfirmationService with the
 * System confirmation type. If the request also carries attribute values, the ticket is reloaded
 * with its attribute values, a comment is added when required, and the values are mapped onto the
 * ticket and saved. History records are then built from the recorded changes, and status-change
 * rules run if the status attribute changed. Only this attribute phase is wrapped in exception
 * handling.
 */
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.CommandHandlers;

public class ConfirmIssueCommandHandler(DAOContext context, IServiceProvider serviceProvider, DataPermissionService dataPermissionService) : IRequestHandler<ConfirmIssueCommand, ICommandResult>
{
    private readonly DAOContext context = context;
    private readonly ICallingUserService callingUserService = serviceProvider.GetService<ICallingUserService>()!;
    private readonly IssueHistoryService historyService = (IssueHistoryService)serviceProvider.GetService(typeof(IssueHistoryService))!;
    private readonly IServiceProvider serviceProvider = serviceProvider;
    private readonly DataPermissionService dataPermissionService = dataPermissionService;
    private readonly IStringLocalizer<SharedResource>? localizer = serviceProvider.GetService<IStringLocalizer<SharedResource>>();

    public async Task<ICommandResult> Handle(ConfirmIssueCommand request, CancellationToken cancellationToken)
    {
        // Permission is checked by object type and id, so no ticket has to be loaded first.
        if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.Id, AccessLevel.Read))
        {
            return new CommandResult(ResultStatus.Forbidden);
        }

        // An open ticket is refused with Forbidden, not Conflict.
        if (!await context.IssueRepository.IsIssueClosed(request.Id))
        {
            return new CommandResult(ResultStatus.Forbidden, localizer!["It is not possible to confirm open issue!"].Value.ToString());
        }

        var issueResult = await context.IssueRepository.GetAsync(request.Id);
        var issue = issueResult.Data.FirstOrDefault();

        if (issue.IsConfirmed())
        {
            var errorMessage = "Ticket with number " + issue.Number + " is alredy confirmed!";
            return new CommandResult(ResultStatus.Conflict, errorMessage);
        }

        // Confirmation runs outside the try block, so its exceptions are not turned into a
        // CommandResult here and reach the caller.
        var issueConfirmationService = new IssueConfirmationService(context, callingUserService, serviceProvider);
        await issueConfirmationService.ConfirmIssue(request.Id, IssueConfirmationType.System);

        try
        {
            // The ticket is reloaded after confirmation, with "AttributeValues" included, so the
            // mapping works on the current attribute values.
            issueResult = await context.IssueRepository.GetAsync(request.Id, new DataQuery { With = new List<string> { "AttributeValues" } });
            issue = issueResult.Data.FirstOrDefault();

            if (request.AttributeValueList != null && request.AttributeValueList.Any())
            {
                // All attribute definitions are loaded so that ids in the request can be resolved
                // to definitions.
                var attributeDefinitionResult = await context.AttributeDefinitionDAORepository.GetAllAsync(0, 0, new DataQuery());
                var issueAttributes = attributeDefinitionResult.Data;

                // The comment step sees the ticket and the requested values before any mapping is
                // applied.
                await new IssueCommentService(request.Id, context, callingUserService, serviceProvider)
                    .AddCommentIfRequiredWithStatusAttributeRemove(issue, request.AttributeValueList, issueAttributes);

                // The status definition is found by SystemAttributeCode.IssueStatus, and the
                // request value for that id is compared before mapping overwrites the status. For
                // example, a current status id of 5 and a requested IdValue of 7 gives
                // statusChanged true.
                var statusAttribute = request.AttributeValueList.FirstOrDefault(x => x.AttributeId == issueAttributes.FirstOrDefault(y => y.SystemAttributeCode == SystemAttributeCode.IssueStatus).Id);
                var statusChanged = statusAttribute != null && statusAttribute.IdValue != issue.IssueStatusId;

                MapAttributes(issue, request.AttributeValueList, issueAttributes);

                // The changes are taken before saving so that history is built from what
                // MapAttributes altered.
                var attributeChanges = issue.Changes;
                await context.IssueRepository.EditAsync(issue);
                await context.CommitAsync();

                // History is written in a second commit, made only when there are entries.
                var history = await historyService.GetIssueHistory(issue, attributeChanges!, issueAttributes);
                if (history.Any())
                {
                    foreach (var historyItem in history)
                        await context.IssueHistoryRepository.AddAsync(historyItem);

                    await context.CommitAsync();
                }

                // Rules run only after both commits, and only when the status value actually
                // differed.
                if (statusChanged)
                    await RulesInvokerHelper.UpdatedIssueStatus(issue.Id, context, serviceProvider);
            }
        }
        catch (HttpException hex) when (hex.HResult == 403)
        {
            return new CommandResult(ResultStatus.Forbidden, hex.Message);
        }
        catch (HttpException hex)
        {
            return new CommandResult((ResultStatus)hex.HResult, hex.Message);
        }
        catch (Exception ex)
        {
            return new CommandResult(ResultStatus.InternalServerError, ex.Message);
        }

        return new CommandResult { CommandStatus = ResultStatus.OK };
    }

    private void MapAttributes(Issue issue, List<AttributeValueForManipulationDto> attributeValues, List<AttributeDefinition> issueAttributes)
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
