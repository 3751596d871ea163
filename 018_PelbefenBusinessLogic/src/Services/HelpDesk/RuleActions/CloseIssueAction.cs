/*
 * Closes a help desk issue as a rule action, working on one shared DAOContext and the parameters
 * given at construction. DoActionAsync loads the issue and returns early if it is already closed
 * or confirmed. It then checks whether the issue can close; when open sub-issues block a
 * Problem-type issue, it closes them first and checks again. It then adds the close comment and
 * attachments, applies any supplied attribute values and sets the closed date. Only when that edit
 * reports a change does it stop running worklogs, set the optional status, send a change
 * notification and fire ClosedIssue rules, while SLA binding runs either way.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Extensions.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Services.HelpDesk.SLAs;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.CMDB;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem;
using Pelbefen.Web.DTO.Extensions.Redmine;
using Microsoft.Extensions.Localization;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
	public class CloseIssueAction : IssueAction, IRuleAction
	{
		/// <summary>
		/// Holds the optional IssueStatusId and AttributeValueList that each step of the close
		/// reads.
		/// </summary>
		private CloseIssueActionParams _params;
		private readonly IServiceProvider serviceProvider;
		private readonly ILogger<RulesInvoker> logger;
		private readonly ICallingUserService callingUserService;
        private readonly IStringLocalizer<SharedResource> localizer;

        public bool IsQueuable { get; set; }

        public Task AddToQueueAsync()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// The base receives the issue, action, rule and workflow node ids plus the context; ruleId
        /// is later passed to repository edits and attachment assignment.
        /// </summary>
        public CloseIssueAction(
			Guid issueId,
			CloseIssueActionParams _params,
			DAOContext context,
			ICallingUserService callingUserService,
			IServiceProvider serviceProvider,
			Guid? ruleId = null,
			Guid? actionId = null,
			Guid? workflowNodeId = null
		)
			: base(issueId, actionId, ruleId, workflowNodeId, context)
		{
			this._params = _params;
			logger = serviceProvider.GetService<ILogger<RulesInvoker>>();
			// The calling-user service is resolved from the service provider rather than taken
			// from the constructor argument.
			this.callingUserService = serviceProvider.GetService<ICallingUserService>();
            localizer = serviceProvider.GetService<IStringLocalizer<SharedResource>>();
			this.serviceProvider = serviceProvider;
		}

		public async Task DoActionAsync()
		{
			// Relations, attribute values and tags are loaded eagerly because
			// UpdateAdditionalParameters reads Tags and configuration-item attributes from this
			// same issue object.
			DataQuery query = new DataQuery()
				.AddWith("IssueRelationIssue")
				.AddWith("AttributeValues")
				.AddWith("Tags");

			var issuesService = context.IssueRepository;
			DataAccessResult<Issue> getIssueResult = await issuesService.GetAsync(issueId, query);
			Issue? issue = getIssueResult.Data.FirstOrDefault();

			if (issue != null)
			{
				// Returning silently here means invoking the action again on a closed issue does
				// nothing and raises no error.
				if (issue.ClosedDate != null) // Issue is closed
				{
					return;
				}

				if (issue.ConfirmationDate != null)
				{
					return;
				}

				// All attribute definitions are loaded once and passed to every helper, which
				// resolve system attribute codes against them.
				List<AttributeDefinition> issueAttributes = (await context.AttributeDefinitionDAORepository.GetAllAsync(0, 0, new DataQuery())).Data;

				var canClose = await new IssueClosingService(
					issueId,
					context,
					serviceProvider
				)
				.CanClose();

				// Only the SubIssuesNotClosed reason has a recovery path; any other reason throws
				// with the closing service's message.
				if (!canClose.CanClose)
				{
					if (canClose.CannotCloseReason == CannotCloseIssuReason.SubIssuesNotClosed)
					{
						// For issues that are not Problem type this returns an empty list, so the
						// recheck below still fails and throws the blocking message.
						List<IssueActionResult> closeAllSubIssuesResult = await CloseAllSubIssuesIfProblemType(issue, issueAttributes);

						if (closeAllSubIssuesResult.Any(x => !x.Success))
						{
							// All failed sub-issue errors are joined by newlines into one
							// exception, which stops the close before anything is written.
							throw new Exception(string.Join(Environment.NewLine, closeAllSubIssuesResult.Where(x => !x.Success).Select(x => x.Error).ToList()));
						}

						// A fresh closing service rechecks the state now that sub-issues may have
						// been closed.
						canClose = await new IssueClosingService(
							issueId,
							context,
							serviceProvider
						)
						.CanClose();

						if (!canClose.CanClose)
						{
							throw new Exception(canClose.CannotCloseMessage);
						}
					}
					else
					{
						throw new Exception(canClose.CannotCloseMessage);
					}
				}

				var issueCommentService = new IssueCommentService(issueId, context, callingUserService, serviceProvider);

				//if system provided an issue close comment and user didn't provide any, let's add it as comment
				await issueCommentService.AddCommentIfRequiredWithStatusAttributeRemove(
					issue,
					_params.AttributeValueList,
					issueAttributes
				);

				// Attachments and attribute values are written before the closed date is set.
				await AddAttachmentsIfRequired(issueId, issueAttributes);
                if (_params.AttributeValueList != null && _params.AttributeValueList.Any())
                {
                    await UpdateAdditionalParameters(issue, issueAttributes);
                }

                // A zero result counts as no change, so worklog stopping, status setting,
                // notification and ClosedIssue rules are all skipped, though SLA binding below
                // still runs.
                if (await context.IssueRepository.EditIssueClosedDate(issueId, callingUserService?.UserId, callingUserService?.IdentityId, ruleId) != 0)
				{
					await StopWorkLogsIfRequired(issueId);

					if(_params.IssueStatusId != null)
					{
						// The nested status action is created without rule, action or workflow
						// ids.
						await new SetIssueStatusAction(
							issueId,
							new SetIssueStatusActionParams(_params.IssueStatusId.Value),
							context,
							callingUserService,
							serviceProvider).DoActionAsync();
					}

					await serviceProvider.GetService<IItemChangeHubService>().NotiffyItemChanged(BusinessObjectType.Issue, issueId, ItemChangeType.Update);
					// ClosedIssue rules receive the issue object loaded at the start, including
					// any attribute values mapped onto it.
					await new RulesInvoker(Shared.EventType.ClosedIssue, issue, context, serviceProvider).Invoke();
				}
				await new SLABinder(issue.Id, context, callingUserService, serviceProvider).Bind();
			}
			else
			{
				throw new HttpNotFoundException($"Ticket with ID {issueId} does not exist!");
			}
		}

		/// <summary>
		/// Sub-issues get IssueStatusId if given; otherwise they get the IdValue of the first
		/// supplied value whose definition has the IssueCloseStatus code. Example: IssueStatusId
		/// null and a close-status value with IdValue X gives every sub-issue status X, and with
		/// neither the status stays null.
		/// </summary>
		private async Task<List<IssueActionResult>> CloseAllSubIssuesIfProblemType(Issue issue, List<AttributeDefinition> issueAttributes)
		{
			if (issue.IssueTypeId == await context.IssueTypeRepository.GetIssueTypeIdBySystemCode(IssueTypeCode.Problem))
			{
				// 1. Get all sub-issues
				// 2. Close all sub-issues

				Guid? subIssueStatusId = _params.IssueStatusId;
				if (subIssueStatusId == null)
				{
					AttributeValueForManipulationDto? closeStatus = _params.AttributeValueList?.FirstOrDefault(x => issueAttributes.Any(a => a.Id == x.AttributeId && a.SystemAttributeCode == SystemAttributeCode.IssueCloseStatus));

					subIssueStatusId = closeStatus?.IdValue;
				}

				var subIssues = await new CloseAllIssueSubIssuesAction(issue.Id, new CloseAllIssueSubIssuesActionParams() { IssueStatusId = subIssueStatusId }, context, callingUserService, serviceProvider).DoActionAsyncWithResult();
				return subIssues;
			}

			return new List<IssueActionResult>();
		}

        private async Task UpdateAdditionalParameters(Issue issue, List<AttributeDefinition> issueAttributes)
        {
            // The IssueStatus value is preferred, with IssueCloseStatus as fallback; both lookups
            // read Id directly and so need a definition with each code to exist.
            var statusFromAction = _params.AttributeValueList.FirstOrDefault(x => x.AttributeId == issueAttributes.FirstOrDefault(y => y.SystemAttributeCode == SystemAttributeCode.IssueStatus).Id);
            if (statusFromAction == null)
            {
                statusFromAction = _params.AttributeValueList.FirstOrDefault(x => x.AttributeId == issueAttributes.FirstOrDefault(y => y.SystemAttributeCode == SystemAttributeCode.IssueCloseStatus).Id);
            }

            List<IssueHistory> issueHistory;

            // This is computed before MapAttributes mutates the issue. Example: current status A
            // and supplied value B gives true; supplied A gives false.
            var statusChanged = statusFromAction != null && statusFromAction?.IdValue != issue.IssueStatusId;
			MapAttributes(issue, _params.AttributeValueList, issueAttributes);

            // Changes recorded by UpdateAttributeValue are extended below with configuration-item
            // and tag changes, so the history covers all three.
            var attributeChanges = issue.Changes;

            var relationService = new IssueRelationService(context, callingUserService, serviceProvider);

            if (issue.AttributesConfigurationItems != null)
            {
                // Distinct ids of the attributes nested inside configuration-item values, used to
                // load only those definitions.
                var ids = _params.AttributeValueList.Where(x => x.IdValueWithAttributesList != null)
                    .SelectMany(x => x.IdValueWithAttributesList)
                    .SelectMany(x => x.Attributes)
                    .Select(x => x.AttributeId)
                    .Distinct()
                    .ToList();

                var attributes = (await context.AttributeDefinitionDAORepository.GetAsync(ids, new DataQuery())).Data;

                var ciChanges = await relationService.UpdateAttributesConfigurationItems(issue.Id, issue.AttributesConfigurationItems, _params.AttributeValueList, attributes);
                attributeChanges.AddRange(ciChanges);
            }

            if (issue.Tags != null)
            {
                var tagChanges = await relationService.UpdateTags(issue.Id, issue.Tags.Select(x => x.TagId).ToList());
                attributeChanges.AddRange(tagChanges);
            }

            // The issue is saved and committed before history is built, and history gets a
            // separate commit only when entries exist.
            await context.IssueRepository.EditAsync(issue);

            await context.CommitAsync();

            var issueHistoryService = new IssueHistoryService(context, callingUserService, new IssueAttributeValueMapper(context));
            issueHistory = await issueHistoryService.GetIssueHistory(
                issue,
                attributeChanges,
                issueAttributes
            );

            if (issueHistory.Any())
            {
                foreach (var history in issueHistory)
                {
                    await context.IssueHistoryRepository.AddAsync(history);
                }

                await context.CommitAsync();
            }

            // Status-change rules run last, after the issue and its history are committed.
            if (statusChanged)
            {
                await RulesInvokerHelper.UpdatedIssueStatus(issue.Id, context, serviceProvider);
            }
        }

        private async Task AddAttachmentsIfRequired(Guid issueId, List<AttributeDefinition> issueAttributes)
        {
            // Only the first value whose definition has the IssueAttachments code is used, and
            // each id in its IdValueList is assigned to the issue.
            var attachmentAttr = _params.AttributeValueList?.FirstOrDefault(x => issueAttributes.Any(a => a.Id == x.AttributeId && a.SystemAttributeCode == SystemAttributeCode.IssueAttachments));

            if (attachmentAttr == null)
            {
                return;
            }
            
            foreach (var id in attachmentAttr.IdValueList)
            {
				await context.IssueRepository.AssignAttachment(issueId, id, callingUserService.IdentityId, ruleId);
			}
        }

        private async Task StopWorkLogsIfRequired(Guid issueId)
        {
            // Each running worklog is stopped; Redmine sync errors for a worklog are logged and
            // swallowed, so the loop and the close continue.
            var worklogs = await context.IssueWorkLogRepository.GetAllRunningWorkLogIdsForIssue(issueId);

            foreach (var worklog in worklogs)
            {
                await context.IssueWorkLogRepository.StopWorklog(worklog);
                logger.LogDebug($"Work time stopped [{worklog}] during closing issue.");

                // Update Redmine time entry (if applicable)
                try
                {
                    string worklogRedmineTimeEntryId = await context.IssueWorkLogRepository.GetWorkLogRedmineTimeEntryId(worklog);
                    // Worklogs without a Redmine time entry id skip the sync but have already been
                    // stopped.
                    if (string.IsNullOrEmpty(worklogRedmineTimeEntryId))
                    {
                        continue;
                    }

                    using var redmineClient = await RedmineApiClient.CreateDefaultAsync(context, callingUserService.RedmineUserId);
                    if (redmineClient != null)
                    {
                        int workTimeMinutes = await context.IssueWorkLogRepository.GetWorkLogWorkTime(worklog);
                        // Zero minutes is raised to one so the entry is never zero hours. Example:
                        // 90 minutes gives 1.5 hours, and 0 minutes gives 1/60, about 0.0167.
                        if (workTimeMinutes == 0) workTimeMinutes = 1;
                        UpdateWorklogRedmineDto updateRedmineEntry = new UpdateWorklogRedmineDto()
                        {
                            hours = (float)workTimeMinutes / 60
                        };
                        // A non-numeric stored entry id makes int.Parse throw, and the catch below
                        // logs it.
                        await redmineClient.UpdateTimeEntry(int.Parse(worklogRedmineTimeEntryId), updateRedmineEntry);
                    }

                }
                catch (Exception ex)
                {
                    logger.LogError(ex, "Cannot update redmine time entry when closing issue");
                }
            }
        }

        private void MapAttributes(Issue issue, List<AttributeValueForManipulationDto> attributeValues, List<AttributeDefinition> issueAttributes)
        {
            // The counter advances only for values that match a definition, so the index is the
            // position among matched values. Example: values [unknown, A, B] give A index 0 and B
            // index 1.
            int attributeValueCounter = 0;
            foreach (AttributeValueForManipulationDto attributeValue in attributeValues)
            {
                AttributeDefinition? issueAttribute = issueAttributes.Where(x => x.Id == attributeValue.AttributeId).FirstOrDefault();
                if (issueAttribute != null)
                {
                    issue.UpdateAttributeValue(issueAttribute, attributeValue, attributeValueCounter++);
                }
            }
        }
    }
}
