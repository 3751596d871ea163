/*
 * Adds a set of tags to an issue, skipping tags it already has, and writes one issue-history
 * record per added tag. The constructor passes the issue id and the optional rule, action and
 * workflow node ids to the base class, and those ids are recorded in each history entry.
 * DoActionAsync throws a not-found exception when the issue does not exist. Otherwise it queues
 * the tag links and history records, then commits them together.
 */
using AutoMapper;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models.Tags;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Tags;
using Pelbefen.Shared;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class AddTagsToIssueActionParams
    {
        public List<Guid> Tags { get; set; }
        /// <summary>
        /// The parameterless constructor leaves Tags null.
        /// </summary>
        public AddTagsToIssueActionParams()
        {
        }
        public AddTagsToIssueActionParams(List<Guid> tags)
        {
            Tags = tags;
        }
    }
    public class AddTagsToIssueAction : IssueAction, IRuleAction
    {
        private readonly AddTagsToIssueActionParams @params;
        private readonly ICallingUserService callingUserService;
        private readonly ILogger<RulesInvoker> logger;
        private IMapper mapper;

        protected Guid issuePriorityId { get; private set; }

        public bool IsQueuable { get; set; }
        public Task AddToQueueAsync()
        {
            return null;
        }
        /// <summary>
        /// The optional rule, action and workflow node ids default to null and end up in the
        /// history records created below.
        /// </summary>
        public AddTagsToIssueAction(Guid issueId, AddTagsToIssueActionParams @params, DAOContext context, ICallingUserService callingUserService, ILogger<RulesInvoker> logger, IMapper mapper, Guid? ruleId = null, Guid? actionId = null, Guid? workflowNodeId = null) : base(issueId, actionId, ruleId, workflowNodeId, context)
        {
            this.logger = logger;
            this.@params = @params;
            this.callingUserService = callingUserService;
            this.mapper = mapper;
        }

        public async Task DoActionAsync()
        {
            var result = await context.IssueRepository.GetAsNoTrackingAsync(issueId);
            var issue = result.Data.FirstOrDefault();

            if (issue != null)
            {
                // Existing tags are read once, before the loop. A tag id listed twice in Tags
                // therefore passes this check both times and is added twice.
                var existingTags = (await context.IssueTag.GetAllForIssueAsync(issueId, new DataQuery())).Data;

                foreach (var tagId in @params.Tags)
                {
                    if (!existingTags.Any(et => et.TagId == tagId))
                    {
                       await context.IssueTag.AddAsync(new IssueTag()
                        {
                            DralaDexId = context.DralaDexId,
                            Id = Guid.NewGuid(),
                            IssueId = issueId,
                            TagId = tagId,
                        });

                        // The tag is looked up only to put its title into the history record.
                        Tag tag = (await context.Tag.GetAsync(tagId)).Data.FirstOrDefault();

                        // Records a Create change on the issue-tags system attribute with no old
                        // value and the tag id and title as the new value.
                        IssueHistory ih = await new HelpDesk.Issues.IssueHistoryService(context, callingUserService, null).PrepareIssueHistoryDO(
                            issue.Id,
                            SystemAttributeCode.IssueTags, null,
                            "", tagId, tag.Title,
                            AttributeChangeType.Create,
                            ruleActionId,
                            ruleId,
                            workflowNodeId);
                        await context.IssueHistoryRepository.AddAsync(ih);
                    }
                }

            
                // A single commit saves all added tags and history entries. It is also called when
                // nothing new was added.
                await context.CommitAsync();
            }
            else
            {
                throw new HttpNotFoundException($"Ticket with ID {issueId} does not exist!");
            }

            return; 
        }
    }
}
