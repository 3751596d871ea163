/*
 * Applies a user's change to a help desk issue. After a write-permission check, it can run a rule
 * action first. It then maps the submitted attribute values onto the loaded issue, saves them and
 * records history entries for the changes. If people-related attributes were touched, it queues
 * the issue for user-access recomputation. All steps share one DAO context and commit in two
 * rounds, attribute edits first and history second. Every exception becomes a CommandResult
 * instead of propagating.
 */
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services;
using Pelbefen.BusinessLogic.Services.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using Services = Pelbefen.BusinessLogic.HelpDesk.Services;
using DataQuery = Pelbefen.Utilities.DataQueries.DataQuery;
using Pelbefen.Domain.Entities.HelpDesk;
using Issue=Pelbefen.Domain.Entities.HelpDdesk.Issue;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.CommandHandlers
{
    public class ChangeIssueCommandHandler : IRequestHandler<ChangeIssueCommand, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly IServiceProvider serviceProvider;
        private readonly DataPermissionService dataPermissionService;
        private readonly IssueHistoryService historyService;
        private readonly ICallingUserService callingUserService;

        public ChangeIssueCommandHandler(DAOContext context, IServiceProvider serviceProvider, DataPermissionService dataPermissionService)
        {
            this.context = context;
            this.serviceProvider = serviceProvider;
            this.dataPermissionService = dataPermissionService;

            // Resolved from the provider rather than injected; a missing registration leaves this
            // field null without an error here.
            callingUserService = serviceProvider.GetService<ICallingUserService>()!;

            historyService = (IssueHistoryService)serviceProvider.GetService(typeof(IssueHistoryService));
        }

        public async Task<ICommandResult> Handle(ChangeIssueCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // The check needs only the id, so a stub Issue carrying just Id is passed; a
                // denied check returns Forbidden before anything is read or changed.
                if (!await dataPermissionService.IsAccessibleAsync(new Issue() { Id = request.Id }, AccessLevel.Write))
                {
                    return new CommandResult(ResultStatus.Forbidden);
                }
                if (request.ActionType != null)
                {
                    // The nullable action type is cast to the rule action enum, and the action
                    // runs before the issue is loaded below.
                    var issueActionService = new ChangeIssueActionService(context, serviceProvider, callingUserService, request.Id, (RuleActionTypeEnum)request.ActionType.Value, request.ActionParameters);
                    await issueActionService.DoActionAsync();
                }
                var issueGetResult = await context.IssueRepository.GetAsync(request.Id, new DataQuery() { With = new List<string>() { "AttributeValues" } });
                // If no issue has this id, issue is null, and when attribute values were sent the
                // first dereference below throws into the generic catch, giving
                // InternalServerError.
                var issue = issueGetResult.Data.FirstOrDefault()!;
                if (request.AttributeValueList.Any())
                {
                    // Definitions are fetched once and reused for the comment check, mapping,
                    // history and the access test.
                    var issueAttributes = (await context.AttributeDefinitionDAORepository.GetAllAsync(0, 0, new DataQuery())).Data;
                    var issueCommentService = new IssueCommentService(request.Id, context, callingUserService, serviceProvider);
                    // Runs before MapAttributes, so it sees the issue's attribute values as they
                    // were before this request.
                    await issueCommentService.AddCommentIfRequiredWithStatusAttributeRemove(issue, request.AttributeValueList, issueAttributes, request.IssuePriorityId);
                    MapAttributes(issue, request.AttributeValueList, issueAttributes);
                    // The change set recorded by MapAttributes is taken before saving and handed
                    // to the history service after the commit.
                    var attributeChanges = issue.Changes;
                    await context.IssueRepository.EditAsync(issue);
                    await context.CommitAsync();
                    var issueHistories = await historyService.GetIssueHistory(issue, attributeChanges, issueAttributes);
                    if (issueHistories.Any())
                    {
                        foreach (var issueHistory in issueHistories)
                        {
                            await context.IssueHistoryRepository.AddAsync(issueHistory);
                        }
                        await context.CommitAsync();
                    }
                    // Ids of the definitions that decide who may see the issue: reporter, service
                    // recipient, assignee person, observer person and observer group.
                    var attributesToComputeIssueUserAccess = issueAttributes.Where(x => x.SystemAttributeCode == SystemAttributeCode.IssueReporter ||
                            x.SystemAttributeCode == SystemAttributeCode.IssueServiceRecipient ||
                            x.SystemAttributeCode == SystemAttributeCode.IssueAssigneePerson ||
                            x.SystemAttributeCode == SystemAttributeCode.IssueObserverPerson ||
                            x.SystemAttributeCode == SystemAttributeCode.IssueObserverGroup).Select(x => x.Id).ToList();
                    // The issue is queued only when the request touches one of those ids; a
                    // request changing only other attributes queues nothing.
                    if (request.AttributeValueList.Any(x => attributesToComputeIssueUserAccess.Contains(x.AttributeId)))
                    {
                        await new IssueUserAccessService(context).AddIssueToQueue(issue.Id);
                    }
                }


            }
            catch (HttpException ex) when (ex.HResult == 403)
            {
                // The when filter makes this clause take 403 first, so it maps to Forbidden with
                // the exception message.
                var result = new CommandResult(ResultStatus.Forbidden, ex.Message);
                return result;
            }
            catch (HttpException ex)
            {
                // Any other HttpException has its HResult cast straight to ResultStatus, so the
                // status is whichever enum member shares that number.
                var status = (ResultStatus)ex.HResult;
                var result = new CommandResult(status, ex.Message);
                return result;
            }
            catch (Exception ex)
            {
                // Failures after the first commit land here too, while the attribute changes
                // already committed stay saved.
                var result = new CommandResult(ResultStatus.InternalServerError, ex.Message);
                return result;
            }
            return new CommandResult() { CommandStatus = ResultStatus.OK };
        }

        /// <summary>
        /// Applies each value whose AttributeId matches a definition and skips unknown ids; order
        /// counts only applied values, so for [A, unknown, B] A gets 0 and B gets 1.
        /// </summary>
        private void MapAttributes(Issue issue, List<AttributeValueForManipulationDto> attributeValues, List<AttributeDefinition> issueAttributes)
        {
            var order = 0;
            foreach (var attributeValue in attributeValues)
            {
                var attribute = issueAttributes.Where(x => x.Id == attributeValue.AttributeId).FirstOrDefault();
                if (attribute != null)
                {
                    issue.UpdateAttributeValue(attribute, attributeValue, order++);
                }
            }
        }
    }
}
