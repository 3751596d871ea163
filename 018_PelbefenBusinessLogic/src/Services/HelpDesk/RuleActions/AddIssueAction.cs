/*
 * Creates a new help-desk issue as a rule action, either from a stored template or from the
 * action's parameters, and then starts the processing that follows a new issue. DoActionAsync
 * picks the creation path from IssueTemplateId. Each path adds the issue and its relations to the
 * shared DAOContext, commits, and completes auto numbers only when the commit wrote rows; a null
 * result skips all later steps. For a created issue it fires RegisteredNewIssue rules plus at most
 * one type-specific event, binds SLAs, then runs workflow automation. AddToQueueAsync instead
 * stores a Scheduled queue entry copied from the action's definition, to be run later.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.SLAs;
using Pelbefen.BusinessLogic.Services.HelpDesk.Workflows;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.DataAccess.Core.Helpers;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    /// <summary>
    /// Provides mechanism for adding new issue
    /// </summary>
    public class AddIssueAction : IssueAction, IRuleAction
    {
        private readonly ICallingUserService callingUserService;
        private readonly IServiceProvider serviceProvider;
        private readonly ILogger<RulesInvoker> logger;
        /// <summary>
        /// Rule that triggered this action, or null; it is stamped on created issues as
        /// CreatingRuleId, on the queue entry and on history records.
        /// </summary>
        private Guid? ruleId;

        /// <summary>
        /// Specific parameters for this rule action
        /// </summary>
        protected AddIssueActionParams _params { get; private set; }

        /// <summary>
        /// Id of the rule action definition; AddToQueueAsync loads that definition to fill the
        /// queue entry.
        /// </summary>
        private Guid RuleActionId { get; set; }

        /// <summary>
        /// Determines whether this rule action is queued or not
        /// </summary>
        public bool IsQueuable { get; set; }

        /// <summary>
        /// This method adds this rule action to the queue
        /// </summary>
        public async Task AddToQueueAsync()
        {
            //Load rule definition and create the new queue object
            var ruleActionDefinition = (await context.RuleActionDefinitionRepository.GetAsync(RuleActionId)).Data.FirstOrDefault();
            // The entry snapshots the definition's code, name, parameters and module, while
            // issueId and ruleId tie it to the triggering issue and rule.
            var item = new RuleActionQueue
            {
                Id = Guid.NewGuid(),
                RuleActionDefinitionId = ruleActionDefinition.Id,
                ActionCode = ruleActionDefinition.ActionCode,
                Name = ruleActionDefinition.Name,
                Parameters = ruleActionDefinition.Parameters,
                Module = ruleActionDefinition.Module,
                IssueId = issueId,

                Status = (int)ActionExecutionStatusEnum.Scheduled,
                CreatedDate = DateTime.UtcNow,
                RuleDefinitionId = ruleId,
            };

            // The entry is added and committed at once, so it is stored before this method
            // returns.
            await context.RuleActionQueueRepository.AddAsync(item);
            await context.CommitAsync();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public AddIssueAction(Guid issueId, AddIssueActionParams _params, DAOContext context,
            ICallingUserService callingUserService, IServiceProvider serviceProvider, Guid ruleActionId, Guid? ruleId, Guid? workflowNodeId = null)
        : base(issueId, ruleActionId, ruleId, workflowNodeId, context)
        {
            this._params = _params;
            // Starts from the params value but stays settable afterwards.
            IsQueuable = _params.IsQueuable;
            this.callingUserService = callingUserService;
            this.serviceProvider = serviceProvider;
            this.ruleId = ruleId;
            RuleActionId = ruleActionId;
        }

        /// <summary>
        /// This method executes the main logic of this Rule Action
        /// </summary>
        public async Task DoActionAsync()
        {
            Issue? newIssue;

            // A non-null template id selects the template path, which reads no other field of
            // _params.
            if (_params.IssueTemplateId != null)
            {
                newIssue = await AddNewIssueFromTemplate();
            }
            else
            {
                newIssue = await AddNewIssue();
            }

            // Null means the commit wrote no rows, so no rules, SLA binding or workflow run.
            if (newIssue != null)
            {
                // The type is reloaded only to read SystemTypeCode, which picks the type-specific
                // event below.
                var issueType = (await context.IssueTypeRepository.GetAsync(newIssue.IssueTypeId.Value)).Data.FirstOrDefault();

                // Invoke rules
                await new RulesInvoker(EventType.RegisteredNewIssue, newIssue, context, serviceProvider).Invoke();
                // RegisteredNewIssue rules run first; one of these five types adds its own event,
                // and any other type gets none.
                if (issueType.SystemTypeCode == IssueTypeCode.Incident)
                {
                    await new RulesInvoker(EventType.RegisteredNewIcident, newIssue, context, serviceProvider).Invoke();
                }
                else if (issueType.SystemTypeCode == IssueTypeCode.Task)
                {
                    await new RulesInvoker(EventType.RegisteredNewTask, newIssue, context, serviceProvider).Invoke();
                }
                else if (issueType.SystemTypeCode == IssueTypeCode.Request)
                {
                    await new RulesInvoker(EventType.RegisteredNewRequest, newIssue, context, serviceProvider).Invoke();
                }
                else if (issueType.SystemTypeCode == IssueTypeCode.Reservation)
                {
                    await new RulesInvoker(EventType.RegisteredNewReservation, newIssue, context, serviceProvider).Invoke();
                }
                else if (issueType.SystemTypeCode == IssueTypeCode.Problem)
                {
                    await new RulesInvoker(EventType.RegisteredNewProblem, newIssue, context, serviceProvider).Invoke();
                }

                // Check SLA and bind
                await new SLABinder(newIssue.Id, context, callingUserService, serviceProvider).Bind();

                // Workflow assignment runs last, after rules and SLA binding have acted on the new
                // issue.
                await new WorkflowAutomator(newIssue, context, serviceProvider).AssignAndAutomate();

            }
        }

        /// <summary>
        /// Adds an issue based on an existing template
        /// </summary>
        /// <returns>Issue - newly created issue</returns>
        private async Task<Issue?> AddNewIssueFromTemplate()
        {
            // The builder returns a filled issue including its relations; only the creating rule
            // is set here.
            var newIssue = await new IssueBuilder(context, callingUserService).BuildFromTemplateAsync(_params.IssueTemplateId!.Value);
            newIssue.CreatingRuleId = ruleId;

            await context.IssueRepository.AddAsync(newIssue);

            // Relations and their attribute values are added one by one; each value's ParentId is
            // set to its relation's Id first so the rows link when saved.
            foreach (var relation in newIssue.IssueRelationIssue)
            {
                await context.IssueRelationRepository.AddAsync(relation);

                if (relation.AttributeValues?.Any() == true)
                {
                    foreach (var item in relation.AttributeValues)
                    {
                        item.ParentId = relation.Id;
                        await context.IssueRelationAttributeValueRepository.AddAsync(item);
                    }
                }
            }

            // CommitAsync returns the count of written rows; zero is treated as failure and gives
            // null, and auto numbers are only completed once the issue row exists.
            if (await context.CommitAsync() != 0)
            {
                // Complete auto numbers
                await context.IssueRepository.CompleteIssueAutoNumbers(newIssue.Id, newIssue.IssueTypeId!.Value, newIssue.IssueCategoryId!.Value);

                return newIssue;
            }

            return null;
        }

        /// <summary>
        /// Adds a new Issue from provided <see cref="_params"/>
        /// </summary>
        /// <returns>Issue - newly created issue</returns>
        private async Task<Issue?> AddNewIssue()
        {
            // Any exception while resolving the calling user is swallowed and leaves currentUserId
            // null, so the issue is still created without a user context.
            Guid? currentUserId = null;
            try
            {
                currentUserId = GetCurrentLoggedUserId();
            }
            catch (Exception)
            {
            }

            // A default issueId means there is no triggering issue: for Guid.Empty, parentIssueId
            // is null and no parent is loaded, no relation or history is written.
            var parentIssueId = issueId == default ? null : (Guid?)issueId;
            Issue? parentIssue = null;
            if (parentIssueId != null)
            {
                // The parent is read untracked together with its attribute values and relations,
                // and serves only as the source for inherited attributes.
                parentIssue = (await context.IssueRepository.GetAsNoTrackingAsync(issueId)).Data.FirstOrDefault();
                parentIssue.AttributeValues = (await context.IssueAttributeValue.GetAllForIssue(issueId)).Data;

                parentIssue.IssueRelationIssue = (await context.IssueRelationRepository.GetAllForIssueWithAttributeValuesAsync(issueId)).Data;
            }

            // The issue type comes from the system code in the params, and the channel is always
            // the System channel.
            var issueType = (await context.IssueTypeRepository.GetBySystemTypeCode(_params.IssueTypeCode)).Data.FirstOrDefault();
            var communicationChannel = (await context.CommunicationChanelRepository.GetBySystemCodeAsync(CommunicationChannelCode.System)).Data.FirstOrDefault();

            var newIssue = new Issue();
            newIssue.Id = Guid.NewGuid();
            newIssue.DralaDexId = context.DralaDexId;
            newIssue.IssueTypeId = issueType.Id;
            newIssue.IssueCategoryId = _params.IssueCategoryId;
            newIssue.Subject = _params.Subject;
            newIssue.Description = _params.Description;
            newIssue.AssigneeGroupId = _params.AssigneeGroupId;
            newIssue.CreatedDate = DateTime.Now;
            // Author order: explicit AuthorId, else the current user unless it is null or
            // Guid.Empty, else none; with AuthorId null and user Guid.Empty the author is null.
            newIssue.AuthorId = _params.AuthorId ?? ((currentUserId == null || currentUserId == Guid.Empty) ? null : currentUserId);
            newIssue.CreatingRuleId = ruleId;
            newIssue.CommunicationChannelId = communicationChannel.Id;

            // An empty list is put in place so InheritAttributes always gets a list; this also
            // changes _params itself.
            if (_params.InheritedAttributes == null)
            {
                _params.InheritedAttributes = new List<InheritedAttribute>();
            }

            // parentIssue is null here when there is no triggering issue.
            await new IssueAttributeService(context).InheritAttributes(newIssue, parentIssue, _params.InheritedAttributes);

            // Generate Number, Subject
            var issueBuilder = new IssueBuilder(context, callingUserService);
            // Number and priority are prepared before the issue is added; the number is completed
            // only after the commit.
            await issueBuilder.GenerateIssueAutoNumber(newIssue);

            await issueBuilder.CheckIssuePriorityMatrix(newIssue);

            await context.IssueRepository.AddAsync(newIssue);
            // Any relations already on newIssue are added the same way as in the template path.
            foreach (var relation in newIssue.IssueRelationIssue)
            {
                await context.IssueRelationRepository.AddAsync(relation);

                if (relation.AttributeValues?.Any() == true)
                {
                    foreach (var item in relation.AttributeValues)
                    {
                        item.ParentId = relation.Id;
                        await context.IssueRelationAttributeValueRepository.AddAsync(item);
                    }
                }
            }

            // The parent link is its own relation, with the new issue as IssueId and the
            // triggering issue as ParentIssueId.
            IssueRelation? relation2 = null;
            if (parentIssueId != null)
            {
                relation2 = GetNewIssueRelation(newIssue.Id, issueId);
                await context.IssueRelationRepository.AddAsync(relation2);
            }

            // Everything added so far is written in one commit; zero rows returns null and skips
            // all later steps.
            if (await context.CommitAsync() != 0)
            {
                // Complete auto numbers
                await context.IssueRepository.CompleteIssueAutoNumbers(newIssue.Id, newIssue.IssueTypeId.GetValueOrDefault(), newIssue.IssueCategoryId.GetValueOrDefault());

                // History needs the final issue number, so it is built after auto numbers are
                // completed and saved in a second commit.
                if (relation2 != null)
                {
                    var newIssueNumber = await context.IssueRepository.GetIssueNumber(newIssue.Id, context.UserLanguage);
                    var issueRelationHistory = await GetNewIssueRelationHistory(issueType.SystemTypeCode, newIssue.Id, newIssueNumber);

                    await context.IssueHistoryRepository.AddAsync(issueRelationHistory);

                    if (await context.CommitAsync() > 0)
                    {
                        // Sub and parent rules fire only if the history commit wrote rows; each
                        // receives a stub Issue carrying only an Id, first the parent, then the
                        // new issue.
                        await new RulesInvoker(EventType.AddedSubIssueToIssue, new Issue { Id = relation2.ParentIssueId.Value }, context, serviceProvider).Invoke();
                        await new RulesInvoker(EventType.AddedParentIssueToIssue, new Issue { Id = relation2.IssueId.Value }, context, serviceProvider).Invoke();
                    }
                }

                // Persons are assigned through a nested action with the Assignee relation context,
                // after the issue is committed so it exists for that action.
                if (_params.AssigneePersons != null)
                {
                    var assignee = (await context.IssueRelationContextRepository.GetBySystemCodeAsync(IssuePersonRelationContextCode.Assignee)).Data.FirstOrDefault();

                    await new AssignPersonListToIssueAction(newIssue.Id, new AssignPersonListToIssueActionParams
                    {
                        PersonIds = _params.AssigneePersons,
                        RelationContextId = assignee.Id,
                    }, context, callingUserService, serviceProvider, true).DoActionAsync();
                }

                // The issue is queued for user-access processing only on the successful path, just
                // before it is returned.
                await new IssueUserAccessService(context).AddIssueToQueue(newIssue.Id);
                return newIssue;
            }
            return null;
        }

        /// <summary>
        ///  Creates new <see cref="IssueRelation"/>
        /// </summary>
        private IssueRelation GetNewIssueRelation(Guid issueId, Guid parentIssueId) => new IssueRelation
        {
            Id = Guid.NewGuid(),
            CreatedDate = DateTime.UtcNow,
            IssueId = issueId,
            DralaDexId = context.DralaDexId,
            ParentIssueId = parentIssueId,
        };

        /// <summary>
        /// Creates new <see cref="IssueHistory"/>
        /// </summary>
        private async Task<IssueHistory> GetNewIssueRelationHistory(Guid? issueTypeCode, Guid newIssueId, string newIssueNumber)
        {
            // History is written against the triggering issue; a new Task uses IssueTask, any
            // other type IssueIssue, e.g. a new task under issue P records IssueTask on P.
            var history = await new IssueHistoryService(context, callingUserService).PrepareIssueHistoryDO(issueId,
                    issueTypeCode == IssueTypeCode.Task ? SystemAttributeCode.IssueTask : SystemAttributeCode.IssueIssue,
                    newIssueId: newIssueId,
                    newIssueNumber: newIssueNumber,
                    ruleActionId: ruleActionId,
                    ruleDefinitionId: ruleId,
                    workflowNodeId: workflowNodeId);

            return history;
        }

        /// <summary>
        /// Resolves ICallingUserService from the provider rather than the injected field;
        /// AddNewIssue catches any exception thrown here.
        /// </summary>
        Guid? GetCurrentLoggedUserId()
        {

            return serviceProvider.GetService<ICallingUserService>().UserId;
        }
    }
}
