/*
 * Makes an issue's tags match the tag ids in the action parameters. Tags in the list but not on
 * the issue are added, and tags on the issue but not in the list are removed. Every add or removal
 * writes an issue-history entry stamped with the rule, action and workflow-node ids. The issue is
 * read only to confirm it exists, and a missing issue raises HttpNotFoundException. For example,
 * existing tags {A, B} and parameters {B, C} add C, remove A and leave B untouched, followed by
 * one commit.
 */
using AutoMapper;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.Tags;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.HelpDesk.Issues;
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class AssignTagsToIssueAction : IssueAction, IRuleAction
    {
        /// <summary>
        /// The target tag set: every tag id listed here ends up on the issue, and every other tag
        /// is taken off.
        /// </summary>
        private readonly AssignTagsToIssueActionParams _params;
        private readonly Pelbefen.BusinessLogic.Common.Services.ICallingUserService userService;
        private readonly PersonAbsenceService absenceService;
        private readonly ILogger<Pelbefen.BusinessLogic.Services.HelpDesk.Rules.RulesInvoker> logger;
        private IMapper mapper;

        public bool IsQueuable { get; set; }

        public Task AddToQueueAsync()
        {
            return null;
        }

        public AssignTagsToIssueAction(Guid issueId,
            AssignTagsToIssueActionParams @params,
            DAOContext context,
            Pelbefen.BusinessLogic.Common.Services.ICallingUserService userService,
            PersonAbsenceService absenceService,
            ILogger<Pelbefen.BusinessLogic.Services.HelpDesk.Rules.RulesInvoker> logger,
            IMapper mapper,
            Guid? ruleId = null, Guid? actionId = null, Guid? workflowNodeId = null) : base(issueId, actionId, ruleId, workflowNodeId, context)
        {
            this.logger = logger;
            this._params = @params;
            this.userService = userService;
            this.absenceService = absenceService;
            this.mapper = mapper;
        }

        public async Task DoActionAsync()
        {
            var getIssueResult = await context.IssueRepository.GetAsNoTrackingAsync(issueId);
            var issue = getIssueResult.Data.FirstOrDefault();

            if (issue != null)
            {
                // Read once, before any change, with the Tag navigation included so the removal
                // pass can read existingTag.Tag.Title for its history entry.
                var existingTags = (await context.IssueTag.GetAllForIssueAsync(issueId,new DataQuery().AddWith(nameof(Tag)))).Data;

                foreach (var tagId in _params.Tags)
                {
                    // A tag already on the issue is skipped, so it gets neither a second IssueTag
                    // row nor a history entry.
                    if (!existingTags.Any(et=>et.TagId==tagId))
                    {
                        await context.IssueTag.AddAsync(new IssueTag { DralaDexId = context.DralaDexId, Id = Guid.NewGuid(), IssueId = issueId, TagId = tagId });
                        var tagData = (await context.Tag.GetAsync(tagId)).Data.FirstOrDefault();



                        // For a creation, the first value pair is null and an empty string, and
                        // the second pair holds the tag id and title; the removal below swaps the
                        // pairs.
                        var issueHistory = await new IssueHistoryService(context, userService, null).PrepareIssueHistoryDO(
                            issue.Id, SystemAttributeCode.IssueTags, null, "", tagId, tagData.Title, AttributeChangeType.Create, actionId: ruleActionId, ruleId: ruleId, workflowNodeId: workflowNodeId);
                        await context.IssueHistoryRepository.AddAsync(issueHistory);

                    }
                }

                foreach (var existingTag in existingTags)
                {
                    // Matching is by TagId, while RemoveAsync takes the IssueTag row id, so the
                    // two ids must not be confused.
                    if (!_params.Tags.Contains(existingTag.TagId))
                    {
                        await context.IssueTag.RemoveAsync(existingTag.Id);
                        var issueHistory = await new IssueHistoryService(context, userService, null).PrepareIssueHistoryDO(
                            issue.Id, SystemAttributeCode.IssueTags, existingTag.TagId, existingTag.Tag.Title, null, "", AttributeChangeType.Delete, actionId: ruleActionId, ruleId: ruleId, workflowNodeId: workflowNodeId);
                        await context.IssueHistoryRepository.AddAsync(issueHistory);
                    }
                }

                // One commit covers all the adds, removals and history entries of this action.
                await context.CommitAsync();
            }
            else
            {
                throw new HttpNotFoundException($"Ticket with ID {issueId} does not exist!");
            }
        }
    }
}
