/*
 * Applies a category to an issue and, when the category belongs to a different issue type, moves
 * the issue to that type as well. One constructor takes an Issue object and serves the path for an
 * issue not yet in the store: the category is set on that object and an auto number is generated
 * for it. The id-based path reads the stored issue, edits it through the repository, writes
 * history, commits, fires rule events and rebinds SLAs, in that order.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Services.HelpDesk.SLAs;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Exceptions;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class SetIssueCategoryActionParams
    {
        public Guid IssueCategoryId { get; set; }
    }

    public class SetIssueCategoryAction : IssueAction, IRuleAction
    {
        public bool IsQueuable { get; set; }

        public Task AddToQueueAsync()
        {
            return null;
        }

        private readonly ICallingUserService callingUserService;
        private readonly IServiceProvider serviceProvider;

        /// <summary>
        /// Set only by the Issue constructor and used only on the path where the issue is not yet
        /// stored.
        /// </summary>
        protected Issue issue { get; private set; }
        protected Guid issueCategoryId { get; private set; }
        public SetIssueCategoryAction(Issue issue,
                                      SetIssueCategoryActionParams _params,
                                      DAOContext context,
                                      ICallingUserService callingUserService,
                                      IServiceProvider serviceProvider,
                                      Guid? ruleId = null,
                                      Guid? actionId = null,
                                      Guid? workflowNodeId = null)
                     : base(issue.Id, actionId, ruleId, workflowNodeId, context)
        {
            this.issue = issue;
            this.issueCategoryId = _params.IssueCategoryId;
            this.callingUserService = callingUserService;
            this.serviceProvider = serviceProvider;
        }

        public SetIssueCategoryAction(Guid issueId,
                                      SetIssueCategoryActionParams _params,
                                      DAOContext context,
                                      ICallingUserService callingUserService,
                                      IServiceProvider serviceProvider,
                                      Guid? ruleId = null, Guid? actionId = null, Guid? workflowNodeId = null) 
                     : base(issueId, actionId, ruleId, workflowNodeId, context)
        {
            this.issueCategoryId = _params.IssueCategoryId;
            this.callingUserService = callingUserService;
            this.serviceProvider = serviceProvider;
        }

        public async Task DoActionAsync()
        {
            // A default id, or one not yet stored, means the issue is still being built. The
            // passed-in object is changed in memory and nothing is committed here.
            if (issueId == default || !await context.IssueRepository.ExistsIssue(issueId))
            {
                this.issue.IssueCategoryId = this.issueCategoryId;

                IssueBuilder issueBuilder = new IssueBuilder(context, callingUserService);
                await issueBuilder.GenerateIssueAutoNumber(this.issue);
            }
            else
            {
                // Loaded without tracking before the edit, so this object keeps the previous
                // category and type for the history entries and rule events below.
                var issue = (await context.IssueRepository.GetAsNoTrackingAsync(issueId)).Data.FirstOrDefault();
                if (issue != null)
                {
                    bool updatedCategory = false;
                    bool updatedTypeAndCategory = false;
                    var categoryIssueTypeId = await context.IssueCategoryRepository.GetCategoryIssueTypeId(this.issueCategoryId);
                    // Example: an issue of type A moved to a category owned by type B takes the
                    // else branch and changes both; a category owned by type A changes only the
                    // category. If the category has no type and the issue has none either, the two
                    // nulls compare equal and only the category changes.
                    if (issue.IssueTypeId == categoryIssueTypeId)
                    {
                        // The repository reports whether anything changed. False skips history,
                        // rules and SLA binding.
                        updatedCategory = await context.IssueRepository.EditIssueCategory(issue.Id, this.issueCategoryId, callingUserService.IdentityId, ruleId);
                    }
                    else
                    {
                        updatedTypeAndCategory = await context.IssueRepository.EditIssueTypeCategory(issue.Id, categoryIssueTypeId.Value, this.issueCategoryId, callingUserService.IdentityId, ruleId);
                    }

                    // Save to history: the category, and the type where it changed with the category
                    if (updatedCategory || updatedTypeAndCategory)
                    {
                        var history = new IssueHistoryService(context, callingUserService);
                        await context.IssueHistoryRepository.AddAsync(await history.PrepareIssueHistoryDO(issue.Id, SystemAttributeCode.IssueCategory, issue.IssueCategoryId, issue.IssueCategoryId.HasValue ? await context.IssueCategoryRepository.GetCategoryName(issue.IssueCategoryId.Value) : null, issueCategoryId, await context.IssueCategoryRepository.GetCategoryName(issueCategoryId), AttributeChangeType.Update, ruleActionId, ruleId, workflowNodeId));
                        // The type entry is written only when the type moved together with the
                        // category.
                        if (updatedTypeAndCategory)
                            await context.IssueHistoryRepository.AddAsync(await history.PrepareIssueHistoryDO(issue.Id, SystemAttributeCode.IssueType, issue.IssueTypeId, issue.IssueTypeId.HasValue ? await context.IssueTypeRepository.GetIssueTypeName(issue.IssueTypeId.Value) : null, categoryIssueTypeId, await context.IssueTypeRepository.GetIssueTypeName(categoryIssueTypeId!.Value), AttributeChangeType.Update, ruleActionId, ruleId, workflowNodeId));
                        await context.CommitAsync();
                    }

                    //rule invoke
                    if (updatedCategory)
                    {
                        // Rule events receive the issue object as it was before the edit.
                        await new RulesInvoker(EventType.UpdateIssueCategory, issue, context, serviceProvider).Invoke();
                    }
                    else if (updatedTypeAndCategory)
                    {
                        // The type-change event fires before the category event.
                        await new RulesInvoker(EventType.ChangedIssueType, issue, context, serviceProvider).Invoke();
                        await new RulesInvoker(EventType.UpdateIssueCategory, issue, context, serviceProvider).Invoke();
                    }

                    //SLA binder
                    if (updatedCategory || updatedTypeAndCategory)
                    {
                        // SLA binding runs last, after history is committed and rules have run.
                        await new SLABinder(issue.Id, context, callingUserService, serviceProvider).Bind();
                    }
                }
                else
                {
                    throw new HttpNotFoundException($"Ticket with ID {issueId} does not exist!");
                }
            }
        }
    }
}
