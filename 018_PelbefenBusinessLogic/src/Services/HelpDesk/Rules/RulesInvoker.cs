using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.AssetManagement.RuleActions;
using Pelbefen.BusinessLogic.Services.CMDB.RuleActions;
using Pelbefen.BusinessLogic.Services.Core.RuleActions;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.Rules
{
    /// <summary>
    /// Runs the automation rules for one triggering event against one or more subject entities: it
    /// evaluates each rule's condition chain and then builds and runs or queues the configured
    /// actions.
    /// </summary>
    public class RulesInvoker
    {
        private readonly DAOContext context;
        private readonly IServiceProvider serviceProvider;
        private readonly ICallingUserService userService;
        private readonly ILogger<RulesInvoker> logger;

        private readonly Guid? ruleId;
        private EventType triggeringEvent;
        private readonly List<BaseModel> subjects;
        private readonly IMapper mapper;

        /// <summary>
        /// A single subject is wrapped in a one-element list, so both constructors share the same
        /// evaluation path.
        /// </summary>
        public RulesInvoker(EventType triggeringEvent, BaseModel subject, DAOContext context, IServiceProvider serviceProvider, Guid? ruleId = null) : this(triggeringEvent, [subject], context, serviceProvider, ruleId)
        {

        }

        public RulesInvoker(EventType triggeringEvent, List<BaseModel> subjects, DAOContext context, IServiceProvider serviceProvider, Guid? ruleId = null)
        {
            this.triggeringEvent = triggeringEvent;
            // A null subject list becomes empty; every subject id then resolves to Guid.Empty, and
            // issue-based rule skipping never applies.
            this.subjects = subjects ?? new List<BaseModel>();
            this.context = context;

            // These services are resolved once per invoker and shared by all rules and actions it
            // runs.
            this.userService = (ICallingUserService)serviceProvider.GetService(typeof(ICallingUserService));
            this.logger = (ILogger<RulesInvoker>)serviceProvider.GetService(typeof(ILogger<RulesInvoker>));
            this.mapper = (IMapper)serviceProvider.GetService(typeof(IMapper));

            // The provider is kept because many actions resolve further services from it while
            // they run.
            this.serviceProvider = serviceProvider;
            // A rule id restricts this run to that one rule; null runs every matching rule.
            this.ruleId = ruleId;
        }

        /// <summary>
        /// Runs every active rule for the event. An exception from loading, from the condition
        /// walk, or from building actions is logged and rethrown to the caller; exceptions from
        /// running a single action are logged and do not stop the run.
        /// </summary>
        public async Task Invoke()
        {
            try
            {
                var isAgent = false;
                // If the calling user cannot be resolved, for example when no user context exists,
                // the rules are loaded as if an agent triggered the event.
                try { isAgent = userService.UserIsAgent(); }
                catch (Exception ) { isAgent = true; }

                // The repository filters rules by the numeric event code and the agent flag, so
                // the same event can select different rule sets for agents and non-agents.
                var rules = (await context.RuleDefinitionRepository.GetAll((int)triggeringEvent, isAgent)).Data;

                if (ruleId.HasValue)
                {
                    // When a rule id was supplied, only that rule is kept. If it is not among the
                    // rules loaded for this event and agent flag, nothing runs.
                    rules = rules.Where(x => x.Id == ruleId.Value).ToList();
                }

                // Only active rules run. ToList takes a snapshot, so the loop does not depend on
                // the source collection staying unchanged while actions run.
                foreach (var rule in rules.ToList().Where(x => x.IsActive))
                {
					// check if issue that triggered rule has same rule Id, so we do not invoke rule duplicity
					if (subjects.OfType<Issue>().Any(x => x.CreatingRuleId is not null && x.CreatingRuleId == rule.Id))
						continue;

                    // An empty DataQuery is passed, so all conditions of the rule are loaded
                    // without extra filtering.
                    var conditions = (await context.RuleConditionDefinitionRepository.GetAllAssociatedWithRule(rule.Id, new DataQuery())).Data;

                    // A rule without conditions goes straight to its rule-level actions.
                    if (conditions.Count > 0)
                    {
                        var orderedConditions = conditions.ToList();

                        // StartingConditionId picks the entry point of the chain. When it is unset
                        // or matches no loaded condition, the first condition in repository order
                        // is used instead.
                        var startCondition = orderedConditions.FirstOrDefault(c => c.Id == rule.StartingConditionId) ?? orderedConditions.First();

                        // The condition chain runs before the rule-level actions, and those
                        // actions below run whatever the conditions decide, because they are
                        // loaded by rule id and not by condition outcome.
                        await this.Invoke(startCondition, orderedConditions, rule.Id);
                    }

                    // These are the actions tied to the rule itself; actions tied to a condition
                    // branch are loaded separately in the condition walk.
                    var actions = (await context.RuleActionDefinitionRepository.GetAllAssociatedWithRule(rule.Id)).Data;

                    if (actions.Count > 0)
                    {
                        await this.Invoke(actions, rule.Id);
                    }
                }
            }
            catch (Exception ex)
            {
                // Rethrown after logging so the caller sees that the run failed; rules after the
                // failing one do not run.
                logger.LogError("Rule Invoker exception " + ex.ToString(), ex);
				throw;
			}
        }

        /// <summary>
        /// All actions are built before any of them runs, so a parameter string that fails to
        /// deserialize throws here, outside the per-action try. It then reaches the outer Invoke,
        /// which logs and rethrows, and no further rules run for this event.
        /// </summary>
        private async Task Invoke(List<RuleActionDefinition> actionDefinitions, Guid ruleId)
        {
            List<IRuleAction> actions = new List<IRuleAction>();
            foreach (var a in actionDefinitions)
            {
                actions.Add(GetRuleAction(a, ruleId));
            }

            foreach (var action in actions)
            {
                var LastAction = action;
                try
                {
	                // Queueable actions are only enqueued here and execute later, so a failure
	                // during their execution is not caught by this try.
	                if (action.IsQueuable)
	                    await action.AddToQueueAsync();
	                else
	                    await action.DoActionAsync();
                }
                catch (Exception ex)
                {
					logger.LogError("Rule Invoker error ruleId - " + ruleId.ToString() + " action - " + LastAction.ToString());
					logger.LogError(ex.ToString());
                }
                // Written whether the action succeeded or failed, since it follows the catch.
                logger.LogDebug("Last action done - " + LastAction.ToString());
			}
        }

        /// <summary>
        /// Walks the condition chain recursively. Each condition runs the actions for its outcome
        /// first and then follows the id for that outcome, so actions of earlier conditions have
        /// already run when later conditions are checked.
        /// </summary>
        private async Task Invoke(RuleConditionDefinition condition, List<RuleConditionDefinition> orderedConditions, Guid ruleId)
        {
            try
            {
                // Every condition is evaluated against the full subject list and the calling user,
                // not only the first subject.
                var rca = new SubjectConditionFactory().Create(subjects, condition, context, userService);
                if (await rca.CheckConditionAsync())
                {
                    // The action lookup runs only when the condition is flagged to invoke actions
                    // on true; otherwise the chain just continues.
                    if (condition.InvokeActionsIfTrue)
                    {
                        // The boolean selects the actions attached to this condition's true
                        // branch; the false branch below passes false.
                        DataAccessResult<RuleActionDefinition> actions = await context.RuleActionDefinitionRepository.GetAllAssociatedWithCondition(condition.Id, true);

                        await this.Invoke(actions.Data, ruleId);
                    }

                    if (condition.ContinueWithCheckIfTrue.HasValue)
                    {
                        // First throws when the continuation id is not among this rule's
                        // conditions. The catch below logs the rule and condition ids and
                        // rethrows, which also ends the whole rule run.
                        var next = orderedConditions.Where(x => x.Id == condition.ContinueWithCheckIfTrue.Value).First();

                        await this.Invoke(next, orderedConditions, ruleId);

                        // Returning after a true continuation means nothing after the if/else runs
                        // for this condition once the chain has moved on.
                        return;
                    }
                }
                else
                {
                    // The false branch works the same way: its own actions first, then its
                    // continuation.
                    if (condition.InvokeActionsIfFalse)
                    {
                        DataAccessResult<RuleActionDefinition> actions = await context.RuleActionDefinitionRepository.GetAllAssociatedWithCondition(condition.Id, false);

                        await this.Invoke(actions.Data, ruleId);
                    }

                    // Without a false continuation the chain ends here for this rule.
                    if (condition.ContinueWithCheckIfFalse.HasValue)
                    {
                        // Same lookup as the true branch. A missing id throws and is rethrown
                        // through the catch below.
                        var next = orderedConditions.Where(x => x.Id == condition.ContinueWithCheckIfFalse.Value).First();

                        await this.Invoke(next, orderedConditions, ruleId);
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged here with the condition id and rethrown. The outer Invoke logs it once
                // more and rethrows, so one failure produces several log entries.
                logger.LogError("Rule Invoker error ruleId - " + ruleId.ToString() + " condition - " + condition.Id.ToString());
                logger.LogError(ex.ToString());
                throw;
			}
		}

        /// <summary>
        /// Maps one stored action definition to an executable action. Parameters is JSON
        /// deserialized into the parameter type of the chosen action, and each action receives the
        /// id of the subject kind it works on.
        /// </summary>
        private IRuleAction GetRuleAction(RuleActionDefinition a, Guid ruleId)
        {
            IRuleAction ruleAction = null;

            // Each id below is taken from the first subject of that type only. It is Guid.Empty
            // when no subject of that type is present, and the actions receive that value
            // unchanged.
            var subjectId = subjects.OfType<Issue>().FirstOrDefault()?.Id ?? Guid.Empty;
            var assetId = subjects.OfType<Asset>().FirstOrDefault()?.Id ?? Guid.Empty;
            var relationId = subjects.OfType<CIRelation>().FirstOrDefault()?.Id ?? Guid.Empty;
            var issueWorkLogId = subjects.OfType<IssueWorkLog>().FirstOrDefault()?.Id ?? Guid.Empty;
            var agentId = subjects.OfType<Domain.Entities.AgentsInventory.Agent>().FirstOrDefault()?.Id ?? Guid.Empty;
            var documentId = subjects.OfType<Document>().FirstOrDefault()?.Id ?? Guid.Empty;
            var personId = subjects.OfType<Domain.Entities.Users.Person>().FirstOrDefault()?.Id ?? Guid.Empty;

            var orgStructureId = subjects.OfType<Domain.Entities.Organizations.OrganizationalStructure>().FirstOrDefault()?.Id ?? Guid.Empty;
            var locationStructureId = subjects.OfType<Domain.Entities.Organizations.LocationStructure>().FirstOrDefault()?.Id ?? Guid.Empty;
            // An organizational structure subject takes precedence over a location structure
            // subject when both are present. Example: org id empty and location id L gives L; org
            // id O and location id L gives O.
            var unitId = orgStructureId == Guid.Empty ? locationStructureId : orgStructureId;
            
			var dsWorkstationId = subjects.OfType<Domain.Entities.Synchronization.DirectoryServiceWorkstation>().FirstOrDefault()?.Id ?? Guid.Empty;

            var knollBasePostId = subjects.OfType<KnowledgeBasePost>().FirstOrDefault()?.Id ?? Guid.Empty;

			var groupId = subjects.OfType<Domain.Entities.UserGroups.UserGroup>().FirstOrDefault()?.Id ?? Guid.Empty;

			switch (a.ActionCode)
            {
                case (int)RuleActionsList.SendEmail:
                    var sendEmailActionParams = JsonConvert.DeserializeObject<SendEmailActionParams>(a.Parameters);
                    // advoid infinite looping
                    sendEmailActionParams.AutoSubmitted = true;
                    // The email targets the triggering issue only when the stored parameters name
                    // no issues. An explicit list, even an empty one, is left as stored.
                    if (sendEmailActionParams.IssueIds == null)
                    {
                        sendEmailActionParams.IssueIds = new List<Guid>();
                        sendEmailActionParams.IssueIds.Add(subjectId);
                    }
                    // The action id and rule id are passed on with the parameters, so the action
                    // can refer back to the rule and action that produced it.
                    ruleAction = new SendEmailAction(subjectId, sendEmailActionParams, context, a.Id, ruleId, logger, serviceProvider);
                    break;
                case (int)RuleActionsList.SendGoogleChatMessage:
                    var sendGoogleChatMessageActionParams = JsonConvert.DeserializeObject<SendGoogleChatMessageActionParams>(a.Parameters);
                    // Same default as for email: the triggering issue is added only when the
                    // stored parameters have no issue list.
                    if (sendGoogleChatMessageActionParams.IssueIds == null)
                    {
                        sendGoogleChatMessageActionParams.IssueIds = new List<Guid>();
                        sendGoogleChatMessageActionParams.IssueIds.Add(subjectId);
                    }
                    ruleAction = new SendGoogleChatMessageAction(subjectId, sendGoogleChatMessageActionParams, context, a.Id, ruleId, logger);
                    break;
                case (int)RuleActionsList.SendMicrosoftTeamsMessage:
	                var sendMicrosoftTeamsMessageActionParams = JsonConvert.DeserializeObject<SendMicrosoftTeamsMessageActionParams>(a.Parameters);
	                // Same default as for the other message actions: the triggering issue is added
	                // only when the stored parameters have no issue list.
	                if (sendMicrosoftTeamsMessageActionParams.IssueIds == null)
	                {
                        sendMicrosoftTeamsMessageActionParams.IssueIds = new List<Guid>();
                        sendMicrosoftTeamsMessageActionParams.IssueIds.Add(subjectId);
	                }
	                ruleAction = new SendMicrosoftTeamsMessageAction(subjectId, sendMicrosoftTeamsMessageActionParams, context, a.Id, ruleId, logger);
	                break;
                case (int)RuleActionsList.SynchronizeUsersWithGoogleWorkspace:
                    ruleAction = new SynchronizeUsersWithGoogleWorkspaceAction(JsonConvert.DeserializeObject<SynchronizeUsersWithGoogleWorkspaceActionParams>(a.Parameters), context, a.Id, ruleId, logger);
                    break;
                case (int)RuleActionsList.SynchronizeUsersWithMicrosoftGraph:
                    ruleAction = new SynchronizeUsersWithMicrosoftGraphAction(JsonConvert.DeserializeObject<SynchronizeUsersWithMicrosoftGraphActionParams>(a.Parameters), context, a.Id, ruleId, logger);
                    break;
                case (int)RuleActionsList.SendSMS:
                    ruleAction = new SendSMSAction(subjectId, JsonConvert.DeserializeObject<SendSMSActionParams>(a.Parameters), context);
                    break;
                case (int)RuleActionsList.SendPortalMessage:
                    ruleAction = new SendPortalMessageAction(subjectId, JsonConvert.DeserializeObject<SendPortalMessageActionParams>(a.Parameters), context);
                    break;
                case (int)RuleActionsList.SetIssueStatus:
                    // Actions created with a new SystemCallingUserService run under that service,
                    // while actions given userService act as the user who triggered the event.
                    // Which one an action receives decides whose identity its changes are made
                    // under.
                    ruleAction = new SetIssueStatusAction(subjectId, JsonConvert.DeserializeObject<SetIssueStatusActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, ruleId, a.Id, null);
                    break;
                case (int)RuleActionsList.SetIssuePriority:
                    ruleAction = new SetIssuePriorityAction(subjectId, JsonConvert.DeserializeObject<SetIssuePriorityActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, ruleId, a.Id);
                    break;
                case (int)RuleActionsList.AddTagsToIssue:
                    ruleAction = new AddTagsToIssueAction(subjectId, JsonConvert.DeserializeObject<AddTagsToIssueActionParams>(a.Parameters), context, userService, logger, mapper, ruleId, a.Id);
                    break;

                case (int)RuleActionsList.SetIssueUrgency:
                    ruleAction = new SetIssueUrgencyAction(subjectId, JsonConvert.DeserializeObject<SetIssueUrgencyActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, ruleId, a.Id);
                    break;
                case (int)RuleActionsList.SetIssueImpact:
                    ruleAction = new SetIssueImpactAction(subjectId, JsonConvert.DeserializeObject<IssueImpactActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, ruleId, a.Id);
                    break;
                case (int)RuleActionsList.AssignPersonListToIssue:
                    ruleAction = new AssignPersonListToIssueAction(subjectId, JsonConvert.DeserializeObject<AssignPersonListToIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, true, ruleId, a.Id);
                    break;
                case (int)RuleActionsList.RemoveAssigneePersonsFromIssue:
                    ruleAction = new RemoveAssigneePersonsFromIssueAction(subjectId, JsonConvert.DeserializeObject<RemoveAssigneePersonsFromIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider);
                    break;
                case (int)RuleActionsList.AssignAssigneeGroupToIssue:
                    ruleAction = new AssignAssigneeGroupToIssueAction(subjectId, JsonConvert.DeserializeObject<AssignAssigneeGroupToIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, true, ruleId, a.Id);
                    break;
                case (int)RuleActionsList.AssignAssigneeGroupAndPersonToIssue:
                    ruleAction = new AssignAssigneeGroupAndPersonToIssueAction(subjectId, JsonConvert.DeserializeObject<AssignAssigneeGroupAndPersonToIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, true, ruleId, a.Id);
                    break;
                case (int)RuleActionsList.AssignOrganizationListToIssue:
                    ruleAction = new AssignOrganizationListToIssueAction(subjectId, JsonConvert.DeserializeObject<AssignOrganizationListToIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, ruleId, a.Id);
                    break;
                case (int)RuleActionsList.AddCommentToIssue:
                    ruleAction = new AddCommentToIssueAction(subjectId, JsonConvert.DeserializeObject<AddCommentToIssueActionParams>(a.Parameters), context, serviceProvider, ruleId, a.Id);
                    break;
                case (int)RuleActionsList.AddIssue:
                    ruleAction = new AddIssueAction(subjectId, JsonConvert.DeserializeObject<AddIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, a.Id, ruleId);
                    break;
                case (int)RuleActionsList.CloseIssue:
                    ruleAction = new CloseIssueAction(subjectId, JsonConvert.DeserializeObject<CloseIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, ruleId, a.Id);
                    break;
				case (int)RuleActionsList.CloseAllIssueSubIssues:
					ruleAction = new CloseAllIssueSubIssuesAction(subjectId, JsonConvert.DeserializeObject<CloseAllIssueSubIssuesActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider);
					break;
				case (int)RuleActionsList.ResumeIssue:
                    ruleAction = new ResumeIssueAction(subjectId, JsonConvert.DeserializeObject<ResumeIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, ruleId, a.Id);
                    break;
                case (int)RuleActionsList.SetIssueCategory:
                    // This action receives the issue entity rather than its id, so it gets null
                    // when no issue is among the subjects.
                    var subjectIssue = subjects.OfType<Issue>().FirstOrDefault();
                    ruleAction = new SetIssueCategoryAction(subjectIssue, JsonConvert.DeserializeObject<SetIssueCategoryActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, ruleId, a.Id);
                    break;
                case (int)RuleActionsList.SetAssetState:
                    // Asset actions use the first asset subject's id, or Guid.Empty when no asset
                    // is present.
                    ruleAction = new SetAssetStateAction(assetId, JsonConvert.DeserializeObject<SetAssetStateActionParams>(a.Parameters), context, userService);
                    break;
                case (int)RuleActionsList.ConfirmIssue:
                    ruleAction = new ConfirmIssueAction(subjectId, JsonConvert.DeserializeObject<ConfirmIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider);
                    break;
                case (int)RuleActionsList.AddRedmineIssue:
                    // The issue work log id is passed here, not the issue id, so this needs a work
                    // log among the subjects.
                    ruleAction = new AddRedmineIssueAction(issueWorkLogId, JsonConvert.DeserializeObject<AddRedmineIssueActionParams>(a.Parameters), context, userService, logger);
                    break;
                case (int)RuleActionsList.AddRedmineTimeEntry:
                    ruleAction = new AddRedmineTimeEntryAction(issueWorkLogId, JsonConvert.DeserializeObject<AddRedmineTimeEntryActionParams>(a.Parameters), context, userService, logger);
                    break;
                case (int)RuleActionsList.SendNotificationToAgent:
                    // The device task actions send only a task type, and the stored Parameters are
                    // not read, except for the in-browser notification and backup restore below.
                    ruleAction = new MobileAgentTaskAction(agentId, new MobileDeviceTaskActionParams() { TaskType = MobileAgentTaskType.SendNotification }, context);
                    break;
                case (int)RuleActionsList.ZoomInAgent:
                    ruleAction = new MobileAgentTaskAction(agentId, new MobileDeviceTaskActionParams() { TaskType = MobileAgentTaskType.ZoomIn }, context);
                    break;

                case (int)RuleActionsList.ZoomOutAgent:
                    ruleAction = new MobileAgentTaskAction(agentId, new MobileDeviceTaskActionParams() { TaskType = MobileAgentTaskType.ZoomOut }, context);
                    break;
                case (int)RuleActionsList.NotifyInBrowserAgent:
                    // The stored parameter string is passed to the device task as is, without
                    // being deserialized here.
                    ruleAction = new MobileAgentTaskAction(agentId, new MobileDeviceTaskActionParams() { Parameters = a.Parameters, TaskType = MobileAgentTaskType.NotifyInBrowser }, context);
                    break;
                case (int)RuleActionsList.LockDeviceAgent:
                    ruleAction = new MobileAgentTaskAction(agentId, new MobileDeviceTaskActionParams() { TaskType = MobileAgentTaskType.LockDevice }, context);
                    break;
                case (int)RuleActionsList.WindowsAutoFixAgent:
                    ruleAction = new MobileAgentTaskAction(agentId, new MobileDeviceTaskActionParams() { TaskType = MobileAgentTaskType.WindowsAutofix }, context);
                    break;
                case (int)RuleActionsList.RestoreBackupAgent:
                    var backupParams = JsonConvert.DeserializeObject<RestoreBackupParams>(a.Parameters);
                    // The stored JSON goes through RestoreBackupParams and is serialized again, so
                    // the device task receives only the properties that type knows, in its own
                    // serialized form.
                    ruleAction = new MobileAgentTaskAction(agentId, new MobileDeviceTaskActionParams() { Parameters = JsonConvert.SerializeObject(backupParams), TaskType = MobileAgentTaskType.WindowsDevicerRestoreBackup }, context);
                    break;

                case (int)RuleActionsList.AssignMobileDevicePolicy:
                    ruleAction = new AssignMobileDevicePolicyAction(agentId, JsonConvert.DeserializeObject<AssignMobileDevicePolicyActionParams>(a.Parameters), context);
                    break;
                case (int)RuleActionsList.AssignMobileDeviceProfile:
                    ruleAction = new AssignMobileDeviceProfileAction(agentId, JsonConvert.DeserializeObject<AssignMobileDeviceProfileActionParams>(a.Parameters), context);
                    break;
                case (int)RuleActionsList.InstallMobileDeviceApp:
                    ruleAction = new InstallMobileDeviceAppAction(agentId, JsonConvert.DeserializeObject<InstallMobileDeviceAppActionParams>(a.Parameters), context);
                    break;
                case (int)RuleActionsList.BrivolorRestartAgent:
                    ruleAction = new MobileAgentTaskAction(agentId, new MobileDeviceTaskActionParams() { TaskType = MobileAgentTaskType.BrivolorRestart }, context);
                    break;

                case (int)RuleActionsList.CreateCIRelation:
                    ruleAction = new CreateCIRelationAction(subjectId, JsonConvert.DeserializeObject<CIRelationActionParams>(a.Parameters), context, serviceProvider);
                    break;
                case (int)RuleActionsList.AssignAssetsToIssue:
                    ruleAction = new AssignAssetsToIssueAction(subjectId, JsonConvert.DeserializeObject<AssignAssetsToIssueActionParams>(a.Parameters), context);
                    break;
                case (int)RuleActionsList.AssignConfigurationItemsToIssue:
                    ruleAction = new AssignConfigurationItemsToIssueAction(subjectId, JsonConvert.DeserializeObject<AssignConfigurationItemsToIssueActionParams>(a.Parameters), context);
                    break;
                case (int)RuleActionsList.IssueHttpRequest:
                    // Both services are resolved from the provider for each action built.
                    // GetService returns null for a service that is not registered, and that null
                    // is passed on.
                    var httpRequestQueuer = serviceProvider.GetService<System.Net.Http.IHttpClientFactory>();
                    var httpHost = serviceProvider.GetService<Microsoft.AspNetCore.Hosting.Server.IServer>();
                    ruleAction = new IssueHttpRequestAction(subjectId, JsonConvert.DeserializeObject<IssueHttpRequestActionParams>(a.Parameters), context, a.Id, ruleId, httpRequestQueuer, logger, httpHost, serviceProvider);
                    break;
                case (int)RuleActionsList.AssignTasksToIssue:
                    ruleAction = new AssignTasksToIssueAction(subjectId, JsonConvert.DeserializeObject<AssignTasksToIssueActionParams>(a.Parameters), context);
                    break;
                case (int)RuleActionsList.SendEmailActionAsset:
                    // Unlike the single assetId, every asset among the subjects is collected, so
                    // the email can cover all of them.
                    var ids = subjects.OfType<Asset>()?.Select(x => x.Id).ToList();
                    ruleAction = new SendEmailAssetAction(assetId, JsonConvert.DeserializeObject<SendEmailAssetActionParams>(a.Parameters), context, logger, serviceProvider, ids);
                    break;
                case (int)RuleActionsList.SendRelationEmailAction:
                    // A null is passed for the last constructor argument, as in the other email
                    // actions below.
                    ruleAction = new SendEmailCIRelationAction(relationId, JsonConvert.DeserializeObject<SendEmailCIRelationActionParams>(a.Parameters), context, null);
                    break;
                case (int)RuleActionsList.SendEmailCIAction:
                    ruleAction = new SendEmailCIAction(relationId, JsonConvert.DeserializeObject<SendEmailCIActionParams>(a.Parameters), context, null);
                    break;
                case (int)RuleActionsList.SendDocumentEmail:
                    ruleAction = new SendDocumentEmailAction(documentId, JsonConvert.DeserializeObject<SendDocumentEmailActionParams>(a.Parameters), context, null);
                    break;
                case (int)RuleActionsList.SendDocumentSMS:
                    ruleAction = new SendDocumentSMSAction(documentId, JsonConvert.DeserializeObject<SendDocumentSMSActionParams>(a.Parameters), context);
                    break;
                case (int)RuleActionsList.SetDocumentColor:
                    ruleAction = new SetDocumentColorAction(documentId, JsonConvert.DeserializeObject<SetDocumentColorActionParams>(a.Parameters), context, userService, serviceProvider);
                    break;
                
                case (int)RuleActionsList.GenerateIssueProtocol:
                    ruleAction = new GenerateIssueProtocolAction(subjectId, JsonConvert.DeserializeObject<GenerateIssueProtocolActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
                    break;
                case (int)RuleActionsList.GenerateIssuePersonObservers:
                    ruleAction = new AssignPersonListToIssueAction(subjectId, JsonConvert.DeserializeObject<AssignPersonListToIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, true, ruleId, a.Id);
                    break;
                case (int)RuleActionsList.RemoveObserversFromIssue:
                    ruleAction = new RemoveObserversFromIssueAction(subjectId, JsonConvert.DeserializeObject<RemoveObserversFromIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider);
                    break;
                case (int)RuleActionsList.CopyReporterAttributesToIssue:
                    ruleAction = new CopyReporterAttributesToIssueAction(subjectId, JsonConvert.DeserializeObject<CopyReporterAttributesToIssueActionParams>(a.Parameters), context);
                    break;
                case (int)RuleActionsList.SendKnowledgeBasePostEmail:
                    ruleAction = new SetIssueMailboxConfigurationAction(subjectId, JsonConvert.DeserializeObject<SetIssueMailboxConfigurationActionParams>(a.Parameters), context, userService, ruleId, a.Id);
                    break;

                case (int)RuleActionsList.AddUserToDomain:
                    ruleAction = new AddUserToDomainAction(subjectId, JsonConvert.DeserializeObject<AddUserToDomainActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
                    break;
                case (int)RuleActionsList.AssignUserToDomainGroup:
                    ruleAction = new AddUserToDomainGroupAction(subjectId, JsonConvert.DeserializeObject<AddUserToDomainGroupActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
                    break;
                case (int)RuleActionsList.AssignUserToDomainGroupBasedOnCIRelation:
                    ruleAction = new AddUserToDomainGroupBasedOnCIRelationAction(subjectId, JsonConvert.DeserializeObject<AddUserToDomainGroupBasedOnCIRelationActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
                    break;
                case (int)RuleActionsList.AddPersonAbsenceBasedOnIssue:
                    ruleAction = new AddPersonAbsenceBasedOnIssueAction(subjectId, JsonConvert.DeserializeObject<AddPersonAbsenceBasedOnIssueActionParams>(a.Parameters), context, new SystemCallingUserService());
                    break;
                case (int)RuleActionsList.RemoveUserFromDomainGroup:
                    ruleAction = new RemoveUserFromDomainGroupAction(subjectId, JsonConvert.DeserializeObject<RemoveUserFromDomainGroupActionParams>(a.Parameters), context, logger);
                    break;
                case (int)RuleActionsList.RemoveUserFromDomainGroupBasedOnCIRelation:
                    ruleAction = new RemoveUserFromDomainGroupBasedOnCIRelationAction(subjectId, JsonConvert.DeserializeObject<RemoveUserFromDomainGroupBasedOnCIRelationActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
                    break;
                case (int)RuleActionsList.GrantMailboxPermissionsForUser:
                    ruleAction = new GrantMailboxPermissionsForUserAction(subjectId, JsonConvert.DeserializeObject<GrantMailboxPermissionsForUserActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
                    break;

                case (int)RuleActionsList.AssignObserverGroupToIssue:
                    ruleAction = new AssignObserverGroupToIssueAction(subjectId, JsonConvert.DeserializeObject<AssignObserverGroupToIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, ruleId, a.Id);
                    break;
                case (int)RuleActionsList.RemoveObserverGroupFromIssue:
                    ruleAction = new RemoveObserverGroupFromIssueAction(subjectId, JsonConvert.DeserializeObject<RemoveObserverGroupFromIssueActionParams>(a.Parameters), context, userService, ruleId, a.Id);
                    break;
                case (int)RuleActionsList.SetIssueType:
                    // Like the category action, this receives the first issue entity or null
                    // rather than an id.
                    ruleAction = new SetIssueTypeAction(subjects.OfType<Issue>().FirstOrDefault(), JsonConvert.DeserializeObject<SetIssueTypeActionParams>(a.Parameters), context, userService, ruleId, a.Id);
                    break;
                case (int)RuleActionsList.UpdateIssueSubject:
                    ruleAction = new UpdateIssueSubjectAction(subjectId, JsonConvert.DeserializeObject<UpdateIssueSubjectActionParams>(a.Parameters), context, userService, ruleId, a.Id);
                    break;
                case (int)RuleActionsList.UpdateIssueDescriptionAction:
                    ruleAction = new UpdateIssueDescriptionAction(subjectId, JsonConvert.DeserializeObject<UpdateIssueDescriptionActionParams>(a.Parameters), context, userService, ruleId, a.Id);
                    break;
                case (int)RuleActionsList.AddIssueApproval:
                    ruleAction = new AddIssueApprovalAction(subjectId, JsonConvert.DeserializeObject<AddIssueApprovalActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, ruleId, null);
                    break;
                case (int)RuleActionsList.RemoveCIRelation:
                    ruleAction = new RemoveCIRelationAction(subjectId, JsonConvert.DeserializeObject<RemoveCIRelationActionParams>(a.Parameters), context, serviceProvider);
                    break;
                case (int)RuleActionsList.UpdateCIRelation:
                    ruleAction = new UpdateCIRelationAction(subjectId, JsonConvert.DeserializeObject<CIRelationActionParams>(a.Parameters), context, serviceProvider);
                    break;
                case (int)RuleActionsList.ImportPersonAbsences:
                    ruleAction = new ImportPersonAbsencesAction(JsonConvert.DeserializeObject<ImportPersonAbsencesActionParams>(a.Parameters), context, logger);
                    break;
                case (int)RuleActionsList.SetAssetOrganizationalStructure:
                    ruleAction = new SetAssetOrganizationalStructureAction(assetId, JsonConvert.DeserializeObject<SetAssetOrganizationalStructureActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider);
                    break;
                case (int)RuleActionsList.SetAssetLocationStructure:
                    ruleAction = new SetAssetLocationStructureAction(assetId, JsonConvert.DeserializeObject<SetAssetLocationStructureActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider);
                    break;
                case (int)RuleActionsList.RemoveAssetOrganizationalStructure:
                    ruleAction = new RemoveAssetOrganizationalStructureAction(assetId, context, new SystemCallingUserService(), serviceProvider);
                    break;
                case (int)RuleActionsList.RemoveAssetLocationStructure:
                    ruleAction = new RemoveAssetLocationStructureAction(assetId, context, new SystemCallingUserService(), serviceProvider);
                    break;
                case (int)RuleActionsList.SetAssetDictionaryAttributeValue:
                    ruleAction = new SetAssetDictionaryAttributeValueAction(assetId, JsonConvert.DeserializeObject<SetAssetDictionaryAttributeValueActionParams>(a.Parameters), context);
                    break;
                case (int)RuleActionsList.AssetGetUsedBy:
                    ruleAction = new AssignUsedByToAssetAction(assetId, JsonConvert.DeserializeObject<AssignUsedByToAssetActionParams>(a.Parameters), context, serviceProvider);
                    break;
                case (int)RuleActionsList.AssetGetManagedBy:
                    ruleAction = new AssignManagedByToAssetAction(assetId, JsonConvert.DeserializeObject<AssignManagedByToAssetActionParams>(a.Parameters), context, serviceProvider);
                    break;
                case (int)RuleActionsList.AssetGetUsedByAndManagedBy:
                    ruleAction = new AssignUsedByAndManagedByToAssetAction(assetId, JsonConvert.DeserializeObject<AssignUsedByAndManagedByToAssetActionParams>(a.Parameters), context, serviceProvider);
                    break;
                case (int)RuleActionsList.SetAssetColor:
                    ruleAction = new SetAssetColorAction(assetId, JsonConvert.DeserializeObject<SetAssetColorActionParams>(a.Parameters), context, userService, serviceProvider);
                    break;
                case (int)RuleActionsList.UpadateBaseVulnerabilities:
                    ruleAction = new UpadateBaseVulnerabilitiesAction(JsonConvert.DeserializeObject<UpadateBaseVulnerabilitiesActionParams>(a.Parameters), context, userService, serviceProvider);
                    break;
                case (int)RuleActionsList.EvaluateSoftwareVulnerabilities:
                    ruleAction = new EvaluateSoftwareVulnerabilitiesAction(JsonConvert.DeserializeObject<EvaluateSoftwareVulnerabilitiesActionParams>(a.Parameters), context, userService, serviceProvider);
                    break;

                case (int)RuleActionsList.SendPersonEmail:
                    // Person-based actions use the first person subject's id, or Guid.Empty when
                    // no person is present.
                    ruleAction = new SendPersonEmailAction(personId, JsonConvert.DeserializeObject<SendPersonEmailActionParams>(a.Parameters), context);
                    break;
                case (int)RuleActionsList.SetIssueCommunicationChannel:
                    ruleAction = new SetIssueCommunicationChannelAction(subjectId, JsonConvert.DeserializeObject<SetIssueCommunicationChannelActionParams>(a.Parameters), context, userService, ruleId, a.Id);
                    break;
                case (int)RuleActionsList.SyvafenCreateNewTicket:
                    ruleAction = new SyvafenCreateNewTicketAction(subjectId, JsonConvert.DeserializeObject<SyvafenActionParams>(a.Parameters), context, a.Id, ruleId);
                    break;
                case (int)RuleActionsList.SyvafenUpdateTicket:
                    ruleAction = new SyvafenUpdateTicketAction(subjectId, JsonConvert.DeserializeObject<SyvafenActionParams>(a.Parameters), context, a.Id, ruleId);
                    break;
                case (int)RuleActionsList.ITMUpdatePersonToWorkstationAssignment:
                    ruleAction = new ITMUpdatePersonToWorkstationAssignmentAction(assetId, JsonConvert.DeserializeObject<ITMActionParams>(a.Parameters), context, a.Id, ruleId);
                    break;
                case (int)RuleActionsList.ITMRemovePersonToWorkstationAssignment:
                    ruleAction = new ITMRemovePersonToWorkstationAssignmentAction(assetId, JsonConvert.DeserializeObject<ITMActionParams>(a.Parameters), context, a.Id, ruleId);
                    break;
                case (int)RuleActionsList.ITMAddOrUpdateWorkstation:
                    ruleAction = new ITMAddOrUpdateWorkstationAction(assetId, JsonConvert.DeserializeObject<ITMActionParams>(a.Parameters), context, a.Id, ruleId);
                    break;
                case (int)RuleActionsList.ITMAddOrUpdatePerson:
                    ruleAction = new ITMAddOrUpdatePersonAction(personId, JsonConvert.DeserializeObject<ITMActionParams>(a.Parameters), context, a.Id, ruleId);
                    break;
                case (int)RuleActionsList.ITMAddOrUpdateOu:
                    // Organizational and location unit actions take their own structure ids, not
                    // the combined unitId, so each gets Guid.Empty when only the other kind of
                    // structure is a subject.
                    ruleAction = new ITMAddOrUpdateOuAction(orgStructureId, JsonConvert.DeserializeObject<ITMActionParams>(a.Parameters), context, a.Id, ruleId);
                    break;
                case (int)RuleActionsList.ITMAddOrUpdateLocUnit:
                    ruleAction = new ITMAddOrUpdateLocUnitAction(locationStructureId, JsonConvert.DeserializeObject<ITMActionParams>(a.Parameters), context, a.Id, ruleId);
                    break;
                case (int)RuleActionsList.ITMAddOrUpdateDomainPC:
                    // The directory workstation id comes only from a DirectoryServiceWorkstation
                    // subject.
                    ruleAction = new ITMAddOrUpdateDomainPCAction(dsWorkstationId, JsonConvert.DeserializeObject<ITMActionParams>(a.Parameters), context, a.Id, ruleId);
                    break;
                case (int)RuleActionsList.ITMAddOrUpdateUserGroup:
					ruleAction = new ITMAddOrUpdateUserGroupAction(groupId, JsonConvert.DeserializeObject<ITMActionParams>(a.Parameters), context, a.Id, ruleId);
					break;
				case (int)RuleActionsList.ITMRemoveUnit:
                    // Removal uses the combined unit id, so it covers whichever structure kind
                    // triggered the event.
                    ruleAction = new ITMRemoveUnitAction(unitId, JsonConvert.DeserializeObject<ITMActionParams>(a.Parameters), context, a.Id, ruleId);
                    break;
                case (int)RuleActionsList.ITMArchiveResource:
                    ruleAction = new ITMArchiveResourceAction(assetId, JsonConvert.DeserializeObject<ITMActionParams>(a.Parameters), context, a.Id, ruleId);
                    break;
                case (int)RuleActionsList.ITMLiquidateResource:
                    ruleAction = new ITMLiquidateResourceAction(assetId, JsonConvert.DeserializeObject<ITMActionParams>(a.Parameters), context, a.Id, ruleId);
                    break;
                case (int)RuleActionsList.ITMLiquidateAgent:
                    ruleAction = new ITMLiquidateAgentAction(agentId, JsonConvert.DeserializeObject<ITMActionParams>(a.Parameters), context, a.Id, ruleId);
                    break;
                case (int)RuleActionsList.InstallProducts:
                    ruleAction = new InstallProductsAction(subjectId, JsonConvert.DeserializeObject<InstallProductsActionParams>(a.Parameters), context, a.Id, ruleId);
                    break;
                case (int)RuleActionsList.DellWarrantyEndDateUpdate:
                    // Synchronization and import actions receive no subject id and work only from
                    // their stored parameters.
                    ruleAction = new DellWarrantyEndDateUpdateAction(JsonConvert.DeserializeObject<DellWarrantyEndDateUpdateActionParams>(a.Parameters), context);
                    break;
                case (int)RuleActionsList.LoadUsersFromMSSQLToEZD:
                    ruleAction = new EZDUsersSynchronizationAction(JsonConvert.DeserializeObject<EZDUsersSynchronizationActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
                    break;
                case (int)RuleActionsList.AddIssueAuthorToMailFilter:
                    ruleAction = new AddIssueAuthorToMailFilterAction(subjectId, JsonConvert.DeserializeObject<AddIssueAuthorToMailFilterActionParams>(a.Parameters), context, logger);
                    break;
                case (int)RuleActionsList.AddPersonAccessPermissionListToIssue:
                    ruleAction = new AddPersonAccessPermissionListToIssueAction(subjectId, JsonConvert.DeserializeObject<AddPersonAccessPermissionListToIssueActionParams>(a.Parameters), context);
                    break;
                case (int)RuleActionsList.AddAccessPermissionListToIssueBasedOnPermissionGroup:
                    ruleAction = new AddAccessPermissionListToIssueBasedOnPermissionGroupAction(subjectId, JsonConvert.DeserializeObject<AddAccessPermissionListToIssueBasedOnPermissionGroupParams>(a.Parameters), context);
                    break;
                case (int)RuleActionsList.SynchronizeWithDomainAction:
                    ruleAction = new SynchronizeWithDomainAction(subjectId, JsonConvert.DeserializeObject<SynchronizeWithDomainActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
                    break;
                
                case (int)RuleActionsList.AddJiraIssue:
                    ruleAction = new AddJiraIssueAction(subjectId, JsonConvert.DeserializeObject<AddJiraIssueActionParams>(a.Parameters), a.Id, ruleId, null, context);
                    break;
                case (int)RuleActionsList.AddJiraComment:
                    ruleAction = new AddJiraCommentAction(subjectId, JsonConvert.DeserializeObject<AddJiraCommentActionParams>(a.Parameters), a.Id, ruleId, null, context, serviceProvider);
                    break;
                case (int)RuleActionsList.TransitionJiraIssue:
                    ruleAction = new TransitionJiraIssueAction(subjectId, JsonConvert.DeserializeObject<TransitionJiraIssueActionParams>(a.Parameters), a.Id, ruleId, null, context);
                    break;
                case (int)RuleActionsList.SetAssetBitAttributeValue:
                    ruleAction = new SetAssetBitAttributeValueAction(assetId, JsonConvert.DeserializeObject<SetAssetBitAttributeValueActionParams>(a.Parameters), context);
                    break;
                case (int)RuleActionsList.AddPersonIssue:
                    ruleAction = new AddPersonIssueAction(personId, JsonConvert.DeserializeObject<AddPersonIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, a.Id, ruleId);
                    break;
                case (int)RuleActionsList.ELRENOSendSecurityIncidentRegisterAction:
                    ruleAction = new ELRENOSendSecurityIncidentRegisterAction(JsonConvert.DeserializeObject<ELRENOSendSecurityIncidentRegisterActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
                    break;
                case (int)RuleActionsList.ELRENOSendEnovaReportAction:
                    ruleAction = new ELRENOSendEnovaReportAction(JsonConvert.DeserializeObject<ELRENOSendEnovaReportActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
                    break;
                case (int)RuleActionsList.TryAssignWorkflowToIssue:
                    // This action takes no parameters, so Parameters is not read for this code.
                    ruleAction = new TryAssignWorkflowToIssueAction(subjectId, context, serviceProvider);
                    break;
                case (int)RuleActionsList.DispatchTicketToSubTicketsByConfigurationItems:
                    ruleAction = new DispatchTicketToSubTicketsByConfigurationItemsAction(subjectId, context, new SystemCallingUserService(), serviceProvider, a.Id, ruleId);
                    break;
                case (int)RuleActionsList.SetIssueDictionaryAttributeValue:
                    ruleAction = new SetIssueDictionaryAttributeValueAction(subjectId, JsonConvert.DeserializeObject<SetIssueDictionaryAttributeValueActionParams>(a.Parameters), context);
                    break;
                case (int)RuleActionsList.SetIssueRelatedAssetsState:
                    ruleAction = new SetIssueRelatedAssetsStateAction(subjectId, JsonConvert.DeserializeObject<SetIssueRelatedAssetsStateActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider);
                    break;
                case (int)RuleActionsList.MiveLinOracleUserSynchronizationAction:
                    ruleAction = new MiveLinOracleUserSynchronizationAction(JsonConvert.DeserializeObject<MiveLinOracleUserSynchronizationActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
                    break;
                case (int)RuleActionsList.ImportUsersFromDeveloperSystemAction:
                    ruleAction = new ImportUsersFromDeveloperSystemAction(JsonConvert.DeserializeObject<ImportUsersFromDeveloperSystemActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
                    break;
                case (int)RuleActionsList.EdenUsersSynchronizationAction:
                    ruleAction = new EdenUsersSynchronizationAction(JsonConvert.DeserializeObject<EdenUsersSynchronizationActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
                    break;
                case (int)RuleActionsList.LiquidateAssetAction:
                    ruleAction = new LiquidateAssetAction(assetId, JsonConvert.DeserializeObject<LiquidateAssetActionParams>(a.Parameters), context, serviceProvider);
                    break;
                case (int)RuleActionsList.ArchiveAssetAction:
                    ruleAction = new ArchiveAssetAction(assetId, JsonConvert.DeserializeObject<ArchiveAssetActionParams>(a.Parameters), context, serviceProvider);
                    break;
                case (int)RuleActionsList.AssignPersonToAssetsBasedOnIssueAction:
                    ruleAction = new AssignPersonToAssetsBasedOnIssueAction(subjectId, JsonConvert.DeserializeObject<AssignPersonToAssetsBasedOnIssueActionParams>(a.Parameters), context, serviceProvider, userService, a.Id, ruleId);
                    break;
                case (int)RuleActionsList.ReturnAssetsFromPersonBasedOnIssueAction:
                    ruleAction = new ReturnAssetsFromPersonBasedOnIssueAction(subjectId, JsonConvert.DeserializeObject<ReturnAssetsFromPersonBasedOnIssueActionParams>(a.Parameters), context, serviceProvider, userService, a.Id, ruleId);
                    break;
                case (int)RuleActionsList.PelbefenTransferIssueCommentAction:
                    ruleAction = new PelbefenTransferIssueCommentAction(subjectId, JsonConvert.DeserializeObject<PelbefenTransferIssueCommentActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
                    break;
                case (int)RuleActionsList.PelbefenTransferIssueAction:
                    ruleAction = new PelbefenTransferIssueAction(subjectId, JsonConvert.DeserializeObject<PelbefenTransferIssueActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
                    break;
                case (int)RuleActionsList.GitLabGetProjectsAction:
                    ruleAction = new GitLabGetProjectsAction(subjectId, JsonConvert.DeserializeObject<GitLabGetProjectsActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
                    break;
                case (int)RuleActionsList.ALNEBEXOracleAssetDataSynchronizationAction:
                    ruleAction = new ALNEBEXOracleAssetDataSynchronizationAction(JsonConvert.DeserializeObject<ALNEBEXOracleAssetDataSynchronizationActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
                    break;
                case (int)RuleActionsList.SendKnowledgeBasePostEmailAction:
                    // Knowledge base actions use the first post among the subjects, or Guid.Empty
                    // when none is present.
                    ruleAction = new SendKnowledgeBasePostEmailAction(knollBasePostId, JsonConvert.DeserializeObject<SendKnowledgebasePostEmailParams>(a.Parameters), context, null);
                    break;
                case (int)RuleActionsList.PublichKnowledgeBasePostArticleAction:
                    ruleAction = new PublishKnowledgeBasePostArticleAction(knollBasePostId, userService, serviceProvider, context);
                    break;
                case (int)RuleActionsList.ArchiveKnowledgeBasePostArticleAction:
                    ruleAction = new ArchiveKnowledgeBasePostArticleAction(knollBasePostId, userService, serviceProvider, context);
                    break;
                case (int)RuleActionsList.RemoveKnowledgeBasePostArticleAction:
                    ruleAction = new RemoveKnowledgeBasePostArticleAction(knollBasePostId, userService, serviceProvider, context);
                    break;
                case (int)RuleActionsList.SetKnowledgeBasePostArticleStatusAction:
                    ruleAction = new SetKnowledgeBasePostArticleStatusAction(knollBasePostId, userService, serviceProvider, JsonConvert.DeserializeObject<SetKnowledgeBasePostArticleStatusParams>(a.Parameters), context);
                    break;
                case (int)RuleActionsList.SetIssueRelatedKnowledgeBasePostStatus:
                    ruleAction = new SetIssueRelatedKnowledgeBasePostStatusAction(subjectId, JsonConvert.DeserializeObject<SetIssueRelatedKnowledgeBasePostStatusActionParams>(a.Parameters), context, userService, serviceProvider);
                    break;
                case (int)RuleActionsList.SetOrganizationToRelatedAssetsAction:
                    ruleAction = new SetOrganizationToRelatedAssetsAction(subjectId, JsonConvert.DeserializeObject<SetOrganizationToRelatedAssetsParams>(a.Parameters), context, userService, serviceProvider);
                    break;
                case (int)RuleActionsList.AddIssueWorkTimeAction:
                    ruleAction = new AddIssueWorkTimeAction(subjectId, JsonConvert.DeserializeObject<AddIssueWorkTimeActionParams>(a.Parameters), context, userService, serviceProvider);
                    break;
                case (int)RuleActionsList.SetJiraIssueLabelsAction:
                    ruleAction = new SetJiraIssueLabelsAction(subjectId, JsonConvert.DeserializeObject<SetJiraIssueLabelsParams>(a.Parameters), context, userService, serviceProvider);
                    break;
                case (int)RuleActionsList.JiraIssueAssignPersonAction:
                    ruleAction = new JiraIssueAssignPersonAction(subjectId, context, userService, serviceProvider);
                    break;
                case (int)RuleActionsList.JiraSynchronizeDataAction:
                    ruleAction = new JiraSynchronizeDataAction(subjectId, JsonConvert.DeserializeObject<JiraSynchronizeDataParams>(a.Parameters), context, userService, serviceProvider, a.Id, ruleId);
                    break;
                case (int)RuleActionsList.SetWorkflowStageAction:
	                ruleAction = new SetWorkflowStageAction(subjectId, JsonConvert.DeserializeObject<SetWorkflowStageActionParams>(a.Parameters), context, userService, serviceProvider);
	                break;
                case (int)RuleActionsList.VeltatiaSetIssueLocationAction:
	                ruleAction = new VeltatiaSetIssueLocationAction(subjectId, context, userService, serviceProvider);
	                break;
                case (int)RuleActionsList.VeltatiaSetIssueInventoryNumberAction:
	                ruleAction = new VeltatiaSetIssueInventoryNumberAction(subjectId, context, userService, serviceProvider);
	                break;
                case (int)RuleActionsList.JiraTransferIssueAction:
	                ruleAction = new JiraTransferIssueAction(subjectId, JsonConvert.DeserializeObject<Web.DTO.HelpDesk.Issue.Commands.JiraTransferIssueCommand>(a.Parameters), a.Id, null, null, context, serviceProvider, userService);
	                break;
				case (int)RuleActionsList.SetDocumentStatus:
					ruleAction = new SetDocumentStatusAction(documentId, JsonConvert.DeserializeObject<SetDocumentStatusActionParams>(a.Parameters), context, serviceProvider, userService);
					break;
				case (int)RuleActionsList.AddWorflowStageActionToIssueAction:
					ruleAction = new AddWorflowStageActionToIssueAction(subjectId, JsonConvert.DeserializeObject<AddWorflowStageActionToIssueActionParams>(a.Parameters), context, serviceProvider);
					break;
				case (int)RuleActionsList.AISetIssueCategoryAction:
					ruleAction = new AISetIssueCategoryAction(subjectId, JsonConvert.DeserializeObject<AISetIssueCategoryActionParams>(a.Parameters), a.Id, ruleId, null, context, serviceProvider, userService);
					break;
				case (int)RuleActionsList.AISetIssueSubjectAction:
					ruleAction = new AISetIssueSubjectAction(subjectId, JsonConvert.DeserializeObject<AISetIssueSubjectActionParams>(a.Parameters), a.Id, ruleId, null, context, serviceProvider, userService);
					break;
				case (int)RuleActionsList.GenerateIssueRelatedPersonProtocolAction:
					ruleAction = new GenerateIssueRelatedPersonProtocolAction(subjectId, JsonConvert.DeserializeObject<GenerateIssueRelatedPersonProtocolActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
					break;
				case (int)RuleActionsList.JiraIssueTransferAttachmentsAction:
					ruleAction = new JiraIssueTransferAttachmentsAction(subjectId, JsonConvert.DeserializeObject<JiraIssueTransferAttachmentsParams>(a.Parameters), a.Id, ruleId, null, context, serviceProvider, userService);
					break;
				case (int)RuleActionsList.SetIssueChangeNumberAction:
					ruleAction = new SetIssueChangeNumberAction(subjectId, JsonConvert.DeserializeObject<SetIssueChangeNumberActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
					break;
				case (int)RuleActionsList.SetIssueReporterAction:
					ruleAction = new SetIssueReporterAction(subjectId, JsonConvert.DeserializeObject<SetIssueReporterActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
					break;
				case (int)RuleActionsList.InheritIssueAttributesAction:
					ruleAction = new InheritIssueAttributesAction(subjectId, JsonConvert.DeserializeObject<InheritIssueAttributesActionParams>(a.Parameters), context, userService, serviceProvider, a.Id, ruleId);
					break;
				case (int)RuleActionsList.SetIssueReporterOrganizationAction:
					ruleAction = new SetIssueReporterOrganizationAction(subjectId, JsonConvert.DeserializeObject<SetIssueReporterOrganizationActionParams>(a.Parameters), context, userService, serviceProvider, a.Id, ruleId);
					break;
				case (int)RuleActionsList.ArchiveIssueAction:
					ruleAction = new ArchiveIssueAction(subjectId, JsonConvert.DeserializeObject<ArchiveIssueActionParams>(a.Parameters), context, userService, serviceProvider, a.Id, ruleId);
					break;
				case (int)RuleActionsList.SetIssueAttributesFromIssueContentAction:
					ruleAction = new SetIssueAttributesFromIssueContentAction(subjectId, JsonConvert.DeserializeObject<SetIssueAttributesFromIssueContentActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
					break;
				case (int)RuleActionsList.PelbefenSynchronizeDataAction:
                    ruleAction = new PelbefenSynchronizeDataAction(JsonConvert.DeserializeObject<PelbefenSynchronizeDataActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
                    break;
				case (int)RuleActionsList.GalratorCIRelationSyncFromDbAction:
					ruleAction = new GalratorCIRelationSyncFromDbAction(JsonConvert.DeserializeObject<GalratorCIRelationSyncFromDbParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
					break;
				case (int)RuleActionsList.BrivolorRunAction:
					ruleAction = new BrivolorRunAction(subjectId, JsonConvert.DeserializeObject<BrivolorRunActionParams>(a.Parameters), context, userService, serviceProvider, a.Id, ruleId);
					break;
				case (int)RuleActionsList.ObviTecDatabaseUserSynchronizationAction:
					ruleAction = new ObviTecDatabaseUserSynchronizationAction(JsonConvert.DeserializeObject<ObviTecDatabaseUserSynchronizationActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
					break;
				case (int)RuleActionsList.CancelIssueAction:
					ruleAction = new CancelIssueAction(subjectId, JsonConvert.DeserializeObject<CancelIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, ruleId, a.Id);
					break;
				case (int)RuleActionsList.RestoreIssueAction:
					ruleAction = new RestoreIssueAction(subjectId, JsonConvert.DeserializeObject<RestoreIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, ruleId, a.Id);
					break;
				case (int)RuleActionsList.AddMantisIssueAction:
					ruleAction = new AddMantisIssueAction(subjectId, JsonConvert.DeserializeObject<AddMantisIssueActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
					break;
				// An action code not listed here produces no action, and null is returned.
				default:
                    break;
            }

            // Null here means the action code is not known to this method.
            return ruleAction;
        }
    }
}
