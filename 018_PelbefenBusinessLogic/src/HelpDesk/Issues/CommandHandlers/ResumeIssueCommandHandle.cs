/*
 * Resumes a help-desk issue for a MediatR ResumeIssueCommand and then applies any custom attribute
 * values sent with it. Handle checks data permission and existence, runs ResumeIssueAction, and
 * then calls UpdateCustomeParameters. That method loads the issue with its attribute values, may
 * add a comment, maps the values onto the issue through MapAttributes, saves, writes history
 * records from the captured changes and, if the status attribute changed, fires the status-changed
 * rules. Exceptions from either step are returned as a CommandResult instead of propagating.
 */
using AutoMapper;
using MediatR;
using Microsoft.Data.SqlClient;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.CommandHandlers
{
    public class ResumeIssueCommandHandle : IRequestHandler<ResumeIssueCommand, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly IStringLocalizer<SharedResource> localizer;
        private readonly ICallingUserService callingUserService;
        private readonly IssueHistoryService historyService;
        private readonly IServiceProvider serviceProvider;
        private readonly DataPermissionService dataPermissionService;

        public ResumeIssueCommandHandle(DAOContext context, IServiceProvider serviceProvider, DataPermissionService dataPermissionService)
        {
            this.context = context;
            // Resolved from the provider rather than injected directly; the null-forgiving
            // operator only silences the compiler, so a missing registration would leave the field
            // null.
            localizer = serviceProvider.GetService<IStringLocalizer<SharedResource>>()!;
            callingUserService = serviceProvider.GetService<ICallingUserService>()!;
            historyService = serviceProvider.GetService<IssueHistoryService>()!;
            this.serviceProvider = serviceProvider;
            this.dataPermissionService = dataPermissionService;
        }

        public async Task<ICommandResult> Handle(ResumeIssueCommand request, CancellationToken cancellationToken)
        {
            // Permission is checked before existence, so a caller without access gets Forbidden
            // before the NotFound check runs.
            var isAcessible = await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.Id);

            if (!isAcessible)
            {
                return new CommandResult(ResultStatus.Forbidden);
            }

            if (!await context.IssueRepository.Exists(request.Id))
                return new CommandResult(ResultStatus.NotFound, string.Format(localizer["Ticket with Id [{0}] does not exist!"].Value, request.Id));

            try
            {
                // The resume action must succeed first; if it throws, the attribute updates below
                // are skipped and the exception is turned into the result.
                await new ResumeIssueAction(request.Id, new ResumeIssueActionParams(), context, callingUserService, serviceProvider).DoActionAsync();
                await UpdateCustomeParameters(request);
            }
            catch (Shared.Exceptions.HttpException ex)
            {
                // The exception's HResult is cast straight to ResultStatus, so the status code it
                // carries becomes the response status.
                return new CommandResult((ResultStatus)ex.HResult, ex.Message);
            }
            catch (Exception ex)
            {
                // Any other failure is reported as Forbidden with the exception message.
                return new CommandResult(ResultStatus.Forbidden, ex.Message);
            }


            return new CommandResult { CommandStatus = ResultStatus.OK };
        }

        private async Task UpdateCustomeParameters(ResumeIssueCommand request)
        {
            // A null or empty list leaves the issue as the resume action left it.
            if (request.AttributeValueList != null && request.AttributeValueList.Any())
            {
                var issue = (await context.IssueRepository.GetAsync(request.Id, new Utilities.DataQueries.DataQuery { With = new List<string> { "AttributeValues" } })).Data.FirstOrDefault();
                var issueAttributes = (await context.AttributeDefinitionDAORepository.GetAllAsync(0, 0, new Utilities.DataQueries.DataQuery { })).Data;
              
                var issueCommentService = new IssueCommentService(request.Id, context, callingUserService, serviceProvider);
                
                // This will add a comment to the issue if there are attribute value changes
                await issueCommentService.AddCommentIfRequiredWithStatusAttributeRemove(issue, request.AttributeValueList, issueAttributes);

                // Finds the submitted value for the attribute whose SystemAttributeCode is
                // IssueStatus. For example, if that attribute has Id 7 and the list holds
                // AttributeId 7 with IdValue 3 while the issue's IssueStatusId is 2, statusChanged
                // becomes true.
                var statusNewValue = request.AttributeValueList.FirstOrDefault(x => x.AttributeId == issueAttributes.FirstOrDefault(y => y.SystemAttributeCode == SystemAttributeCode.IssueStatus).Id);
                // Check to see if the value has ben changed (hence we may have some rule to invoke)
                var statusChanged = statusNewValue != null && statusNewValue.IdValue != issue.IssueStatusId;

                // used for change logs
                MapAttributes(issue, request.AttributeValueList, issueAttributes);
                // Read after MapAttributes so it holds the changes just mapped; it is passed to
                // the history service after the save.
                var attributeChanges = issue.Changes;

                await context.IssueRepository.EditAsync(issue);
                await context.CommitAsync();

                // History rows are added and committed in a second commit, only when there are
                // any.
                var history = await historyService.GetIssueHistory(issue, attributeChanges, issueAttributes);

                if (history.Any())
                {
                    foreach (var h in history)
                    {
                        await context.IssueHistoryRepository.AddAsync(h);
                    }
                    await context.CommitAsync();
                }

                // This will trigger the rule with trigger event: UpdatedIssueStatus
                if (statusChanged)
                {
                    // Runs after both commits, so the rules see the saved status.
                    await RulesInvokerHelper.UpdatedIssueStatus(issue.Id, context, serviceProvider);
                }
            }
        }
        private void MapAttributes(Pelbefen.Domain.Entities.HelpDdesk.Issue issue, List<AttributeValueForManipulationDto> attributeValues, List<AttributeDefinition> issueAttributes)
        {
            // Advances only for values whose attribute is found. Values for ids 4, 99 (unknown)
            // and 5 get row indexes 0 and 1, and the unknown id is skipped.
            var rowIndex = 0;
            foreach (var v in attributeValues)
            {
                var attribute = issueAttributes.Where(x => x.Id == v.AttributeId).FirstOrDefault();
                if (attribute != null)
                {
                    issue.UpdateAttributeValue(attribute, v, rowIndex++);
                }
            }
        }
    }
}
