/*
 * Evaluates the automation rules stored for one triggering event against a set of subject
 * entities, and runs the actions those rules select. Invoke is the only public entry point. It
 * loads the active rules for the event and skips any rule that created an Issue among the
 * subjects. For each remaining rule it walks the condition chain recursively, then runs the
 * actions attached to the rule itself. Condition checks and actions share the subjects list, the
 * DAOContext and the services resolved in the constructor, and GetRuleAction turns each stored
 * action definition into an IRuleAction by its ActionCode, giving it the id of the first subject
 * of the type it works on. A failing action is logged and the rest continue; a failure in loading
 * or checking conditions is logged and rethrown.
 */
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
using Pelbefen.Shared.AgentsInventory;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.Rules
{
    /// <summary>
    /// An instance is bound at construction to one event, one subject list and an optional rule id.
    /// Invoke reads the rule, condition and action definitions from the context again on every
    /// call, so nothing loaded is cached between calls.
    /// </summary>
    public class RulesInvoker
    {
        /// <summary>
        /// The same data-access context is used for every repository lookup, handed to each
        /// condition evaluator and passed into each action built by GetRuleAction, so all of them
        /// read and write through this one instance.
        /// </summary>
        private readonly DAOContext context;
        /// <summary>
        /// Kept for actions that resolve further services themselves. It is also used directly in
        /// the HTTP request case to get the client factory and the hosting server.
        /// </summary>
        private readonly IServiceProvider serviceProvider;
        /// <summary>
        /// Resolved from the provider and used in three places: the agent check at the start of
        /// Invoke, condition evaluation, and actions that take the calling user's service. Many
        /// actions instead receive a new SystemCallingUserService built in GetRuleAction.
        /// </summary>
        private readonly ICallingUserService userService;
        /// <summary>
        /// Receives the rule, condition and action error entries written here, and is also passed
        /// into several actions as their own logger.
        /// </summary>
        private readonly ILogger<RulesInvoker> logger;

        /// <summary>
        /// Optional filter: when set, Invoke keeps only the loaded rule with this id; when null,
        /// every active rule for the event is considered.
        /// </summary>
        private readonly Guid? ruleId;
        /// <summary>
        /// Its integer value is the event code that selects which rule definitions are loaded in
        /// Invoke.
        /// </summary>
        private EventType triggeringEvent;
        /// <summary>
        /// Entities the event concerns. The duplicate check and GetRuleAction pick from it by
        /// runtime type with OfType, so when two subjects share a type, the earlier one in the list
        /// is the one whose id the actions receive.
        /// </summary>
        private readonly List<BaseModel> subjects;
        /// <summary>
        /// Only the tag action receives this mapper.
        /// </summary>
        private readonly IMapper mapper;

        /// <summary>
        /// Overload for a single subject: it wraps the subject in a one-element list and delegates
        /// to the list constructor. A null subject gives a list holding one null, which OfType
        /// skips later, so it behaves like having no subject of any type.
        /// </summary>
        public RulesInvoker(EventType triggeringEvent, BaseModel subject, DAOContext context, IServiceProvider serviceProvider, Guid? ruleId = null) : this(triggeringEvent, [subject], context, serviceProvider, ruleId)
        {

        }

        /// <summary>
        /// Main constructor. A null subjects list is replaced with an empty one, so the OfType
        /// lookups later yield Guid.Empty ids instead of throwing. The user service, logger and
        /// mapper are resolved with IServiceProvider.GetService, which returns null for a service
        /// that is not registered. The provider is stored as well, for the actions that resolve
        /// more services.
        /// </summary>
        public RulesInvoker(EventType triggeringEvent, List<BaseModel> subjects, DAOContext context, IServiceProvider serviceProvider, Guid? ruleId = null)
        {
            this.triggeringEvent = triggeringEvent;
            this.subjects = subjects ?? new List<BaseModel>();
            this.context = context;

            this.userService = (ICallingUserService)serviceProvider.GetService(typeof(ICallingUserService));
            this.logger = (ILogger<RulesInvoker>)serviceProvider.GetService(typeof(ILogger<RulesInvoker>));
            this.mapper = (IMapper)serviceProvider.GetService(typeof(IMapper));

            this.serviceProvider = serviceProvider;
            this.ruleId = ruleId;
        }

        /// <summary>
        /// Runs every applicable rule in the order the repository returns them. For each rule the
        /// condition chain runs first, including any actions tied to condition outcomes, and then
        /// the actions attached directly to the rule. Those rule-level actions are loaded and run
        /// whatever the conditions evaluated to. Any exception that escapes is logged and rethrown,
        /// so a failure in one rule also stops the rules after it.
        /// </summary>
        public async Task Invoke()
        {
            try
            {
                // If the agent check itself throws, the exception is swallowed and the rule lookup
                // proceeds as for an agent, so a definite flag is always passed to the repository.
                var isAgent = false;
                try { isAgent = userService.UserIsAgent(); }
                catch (Exception ) { isAgent = true; }

                // Rules are selected by the event's integer value together with the agent flag;
                // only the Data of the repository result is used.
                var rules = (await context.RuleDefinitionRepository.GetAll((int)triggeringEvent, isAgent)).Data;

                // Narrowing to a single rule id. If no loaded rule has that id, the list becomes
                // empty and nothing runs. The IsActive filter below still applies to the rule that
                // remains, so a named rule that is inactive is skipped too.
                if (ruleId.HasValue)
                {
                    rules = rules.Where(x => x.Id == ruleId.Value).ToList();
                }

                // ToList takes a copy of the rules before filtering to active ones, and the loop
                // iterates over that copy.
                foreach (var rule in rules.ToList().Where(x => x.IsActive))
                {
					// check if issue that triggered rule has same rule Id, so we do not invoke rule duplicity
					if (subjects.OfType<Issue>().Any(x => x.CreatingRuleId is not null && x.CreatingRuleId == rule.Id))
						continue;

                    // Conditions are loaded per rule with a default DataQuery. A rule without
                    // conditions goes straight to its own actions.
                    var conditions = (await context.RuleConditionDefinitionRepository.GetAllAssociatedWithRule(rule.Id, new DataQuery())).Data;

                    if (conditions.Count > 0)
                    {
                        // The list keeps the repository's order and is only searched by id
                        // afterwards, so its order matters just for choosing the fallback start
                        // condition.
                        var orderedConditions = conditions.ToList();

                        // The chain starts at the condition whose id equals StartingConditionId,
                        // or at the first in the list when none matches. Example: conditions [C1,
                        // C2] with StartingConditionId equal to C2's id start at C2; with an id
                        // not among them they start at C1.
                        var startCondition = orderedConditions.FirstOrDefault(c => c.Id == rule.StartingConditionId) ?? orderedConditions.First();

                        // Enters the recursive condition overload, which follows continuations
                        // from this start condition until one has no next step for its outcome.
                        await this.Invoke(startCondition, orderedConditions, rule.Id);
                    }

                    // Rule-level actions are fetched separately from the condition-linked ones,
                    // and they run only after the whole condition chain has returned.
                    var actions = (await context.RuleActionDefinitionRepository.GetAllAssociatedWithRule(rule.Id)).Data;

                    if (actions.Count > 0)
                    {
                        // Passes the rule id along for error logging and for the actions that
                        // record which rule created them.
                        await this.Invoke(actions, rule.Id);
                    }
                }
            }
            catch (Exception ex)
            {
                // The full exception text goes into the log entry. The bare throw that follows
                // keeps the original stack trace for the caller.
                logger.LogError("Rule Invoker exception " + ex.ToString(), ex);
				throw;
			}
        }

        /// <summary>
        /// Builds every action in the list first and only then runs them. A definition whose
        /// Parameters fail to deserialize therefore throws before any action of this list has run,
        /// and because that happens outside the per-action try, the exception reaches the caller.
        /// During the run each action is either queued or executed directly. A failure in one
        /// action is logged with the rule id and then swallowed, so the following actions still run
        /// in list order.
        /// </summary>
        private async Task Invoke(List<RuleActionDefinition> actionDefinitions, Guid ruleId)
        {
            List<IRuleAction> actions = new List<IRuleAction>();
            foreach (var a in actionDefinitions)
            {
                // GetRuleAction returns null for an ActionCode it has no case for, and that value
                // is added to the list like any other.
                actions.Add(GetRuleAction(a, ruleId));
            }

            foreach (var action in actions)
            {
                // A copy of the loop variable, used only in the log lines below.
                var LastAction = action;
                try
                {
	                // IsQueuable decides whether the action is handed over with AddToQueueAsync or
	                // executed here with DoActionAsync; both are awaited before the next action
	                // starts.
	                if (action.IsQueuable)
	                    await action.AddToQueueAsync();
	                else
	                    await action.DoActionAsync();
                }
                catch (Exception ex)
                {
					// An error produces two entries: first the rule id and the action's ToString,
					// then the full exception text.
					logger.LogError("Rule Invoker error ruleId - " + ruleId.ToString() + " action - " + LastAction.ToString());
					logger.LogError(ex.ToString());
                }
                // Written after every action, whether it completed or failed.
                logger.LogDebug("Last action done - " + LastAction.ToString());
			}
        }

        /// <summary>
        /// Evaluates one condition against the subjects and follows the chain from it. When the
        /// check is true, the actions linked to the true outcome run if InvokeActionsIfTrue is set,
        /// and ContinueWithCheckIfTrue, if present, names the next condition to evaluate; the false
        /// branch works the same way with the IfFalse fields. Each step recurses, so a chain of n
        /// conditions nests n calls, and the chain ends at the first condition that has no
        /// continuation for its outcome.
        /// </summary>
        private async Task Invoke(RuleConditionDefinition condition, List<RuleConditionDefinition> orderedConditions, Guid ruleId)
        {
            try
            {
                // A fresh evaluator is created for every condition from the shared subjects,
                // context and user service; its async check decides which branch runs.
                var rca = new SubjectConditionFactory().Create(subjects, condition, context, userService);
                if (await rca.CheckConditionAsync())
                {
                    if (condition.InvokeActionsIfTrue)
                    {
                        // The boolean argument selects the actions attached to the true outcome of
                        // this condition; the false branch below passes false to get its own set.
                        DataAccessResult<RuleActionDefinition> actions = await context.RuleActionDefinitionRepository.GetAllAssociatedWithCondition(condition.Id, true);

                        // These condition-linked actions run, with the same per-action error
                        // handling as rule-level ones, before the chain moves on to the next
                        // condition.
                        await this.Invoke(actions.Data, ruleId);
                    }

                    if (condition.ContinueWithCheckIfTrue.HasValue)
                    {
                        // The continuation must be one of the conditions loaded for this rule.
                        // First throws when it is not, and the catch below logs and rethrows that
                        // exception.
                        var next = orderedConditions.Where(x => x.Id == condition.ContinueWithCheckIfTrue.Value).First();

                        await this.Invoke(next, orderedConditions, ruleId);

                        // Returning right after the continuation has finished ends this level of
                        // the recursion.
                        return;
                    }
                }
                else
                {
                    if (condition.InvokeActionsIfFalse)
                    {
                        // The same lookup as in the true branch, but with false, which selects the
                        // actions tied to the false outcome.
                        DataAccessResult<RuleActionDefinition> actions = await context.RuleActionDefinitionRepository.GetAllAssociatedWithCondition(condition.Id, false);

                        await this.Invoke(actions.Data, ruleId);
                    }

                    if (condition.ContinueWithCheckIfFalse.HasValue)
                    {
                        // Looked up in the same way as the true-branch continuation, and the id
                        // must likewise be in the loaded list.
                        var next = orderedConditions.Where(x => x.Id == condition.ContinueWithCheckIfFalse.Value).First();

                        await this.Invoke(next, orderedConditions, ruleId);
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs the rule id and the failing condition, then rethrows. Because every level
                // of the recursion has this catch, a failure deep in a chain is logged once for
                // each enclosing condition as it propagates out.
                logger.LogError("Rule Invoker error ruleId - " + ruleId.ToString() + " condition - " + condition.Id.ToString());
                logger.LogError(ex.ToString());
                throw;
			}
		}

        /// <summary>
        /// Maps one stored action definition to an IRuleAction. Before the switch it takes the id
        /// of the first subject of each supported type, using Guid.Empty when there is none. Each
        /// case then deserializes the definition's JSON Parameters into that action's parameter
        /// type and passes the matching id, plus the action definition id and rule id where the
        /// constructor takes them. An ActionCode with no case leaves ruleAction null, and null is
        /// returned.
        /// </summary>
        private IRuleAction GetRuleAction(RuleActionDefinition a, Guid ruleId)
        {
            IRuleAction ruleAction = null;

            // The first Issue's id. Most ticket cases receive it; with no Issue among the subjects
            // it is Guid.Empty, and those actions get that value as their target.
            var subjectId = subjects.OfType<Issue>().FirstOrDefault()?.Id ?? Guid.Empty;
            var assetId = subjects.OfType<Asset>().FirstOrDefault()?.Id ?? Guid.Empty;
            var relationId = subjects.OfType<CIRelation>().FirstOrDefault()?.Id ?? Guid.Empty;
            // Used only by the two cases that take an IssueWorkLog rather than an Issue.
            var issueWorkLogId = subjects.OfType<IssueWorkLog>().FirstOrDefault()?.Id ?? Guid.Empty;
            // Feeds every MobileAgentTaskAction case, the policy, profile and app-install cases,
            // and ITMLiquidateAgent.
            var agentId = subjects.OfType<Domain.Entities.AgentsInventory.Agent>().FirstOrDefault()?.Id ?? Guid.Empty;
            // Used by the document email, SMS, color and status cases.
            var documentId = subjects.OfType<Document>().FirstOrDefault()?.Id ?? Guid.Empty;
            // Used by SendPersonEmail, ITMAddOrUpdatePerson and AddPersonTicket.
            var personId = subjects.OfType<Domain.Entities.Users.Person>().FirstOrDefault()?.Id ?? Guid.Empty;

            var orgStructureId = subjects.OfType<Domain.Entities.Organizations.OrganizationalStructure>().FirstOrDefault()?.Id ?? Guid.Empty;
            var locationStructureId = subjects.OfType<Domain.Entities.Organizations.LocationStructure>().FirstOrDefault()?.Id ?? Guid.Empty;
            // unitId prefers the organizational structure and falls back to the location
            // structure; ITMRemoveUnit is its only user. Example: subjects holding only a
            // LocationStructure with id L give orgStructureId = Guid.Empty, so unitId = L. When
            // both kinds are present, the organizational one is used.
            var unitId = orgStructureId == Guid.Empty ? locationStructureId : orgStructureId;
            
			// Used only by ITMAddOrUpdateDomainPC.
			var dsWorkstationId = subjects.OfType<Domain.Entities.Synchronization.DirectoryServiceWorkstation>().FirstOrDefault()?.Id ?? Guid.Empty;

            // Used by the knowledge base post email, publish, archive, remove and status cases.
            var knollBasePostId = subjects.OfType<KnowledgeBasePost>().FirstOrDefault()?.Id ?? Guid.Empty;

			// Used only by ITMAddOrUpdateUserGroup.
			var groupId = subjects.OfType<Domain.Entities.UserGroups.UserGroup>().FirstOrDefault()?.Id ?? Guid.Empty;

			// ActionCode is an int compared against RuleActionTypeEnum values cast to int, so a
			// stored code must equal one of these values exactly to produce an action.
			switch (a.ActionCode)
            {
                case (int)RuleActionTypeEnum.SendEmail:
                    // Parameters is the definition's JSON text. The object deserialized from it is
                    // modified in place below before it is passed to the action.
                    var sendEmailActionParams = JsonConvert.DeserializeObject<SendEmailActionParams>(a.Parameters);
                    // advoid infinite looping
                    sendEmailActionParams.AutoSubmitted = true;
                    // When the stored parameters name no issues, the list defaults to the subject
                    // issue. Example: Parameters without IssueIds and an Issue subject with id X
                    // give IssueIds = [X]; with no Issue subject the list becomes [Guid.Empty].
                    // IssueIds that are already stored are kept unchanged.
                    if (sendEmailActionParams.IssueIds == null)
                    {
                        sendEmailActionParams.IssueIds = new List<Guid>();
                        sendEmailActionParams.IssueIds.Add(subjectId);
                    }
                    ruleAction = new SendEmailAction(subjectId, sendEmailActionParams, context, a.Id, ruleId, logger, serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.SendGoogleChatMessage:
                    // The same IssueIds default as in the email case; no AutoSubmitted flag is set
                    // on these parameters.
                    var sendGoogleChatMessageActionParams = JsonConvert.DeserializeObject<SendGoogleChatMessageActionParams>(a.Parameters);
                    if (sendGoogleChatMessageActionParams.IssueIds == null)
                    {
                        sendGoogleChatMessageActionParams.IssueIds = new List<Guid>();
                        sendGoogleChatMessageActionParams.IssueIds.Add(subjectId);
                    }
                    ruleAction = new SendGoogleChatMessageAction(subjectId, sendGoogleChatMessageActionParams, context, a.Id, ruleId, logger);
                    break;
                case (int)RuleActionTypeEnum.SendMicrosoftTeamsMessage:
	                // Applies the same IssueIds default as the two cases above.
	                var sendMicrosoftTeamsMessageActionParams = JsonConvert.DeserializeObject<SendMicrosoftTeamsMessageActionParams>(a.Parameters);
	                if (sendMicrosoftTeamsMessageActionParams.IssueIds == null)
	                {
                        sendMicrosoftTeamsMessageActionParams.IssueIds = new List<Guid>();
                        sendMicrosoftTeamsMessageActionParams.IssueIds.Add(subjectId);
	                }
	                ruleAction = new SendMicrosoftTeamsMessageAction(subjectId, sendMicrosoftTeamsMessageActionParams, context, a.Id, ruleId, logger);
	                break;
                // This synchronization action and similar import cases take no subject id. They
                // are built only from their parameters, the context, the identifiers and sometimes
                // the logger or provider.
                case (int)RuleActionTypeEnum.SynchronizeUsersWithGoogleWorkspace:
                    ruleAction = new SynchronizeUsersWithGoogleWorkspaceAction(JsonConvert.DeserializeObject<SynchronizeUsersWithGoogleWorkspaceActionParams>(a.Parameters), context, a.Id, ruleId, logger);
                    break;
                case (int)RuleActionTypeEnum.SynchronizeUsersWithMicrosoftGraph:
                    ruleAction = new SynchronizeUsersWithMicrosoftGraphAction(JsonConvert.DeserializeObject<SynchronizeUsersWithMicrosoftGraphActionParams>(a.Parameters), context, a.Id, ruleId, logger);
                    break;
                case (int)RuleActionTypeEnum.SendSMS:
                    // The SMS and portal-message actions get only the issue id, their parameters
                    // and the context, with no rule or action id.
                    ruleAction = new SendSMSAction(subjectId, JsonConvert.DeserializeObject<SendSMSActionParams>(a.Parameters), context);
                    break;
                case (int)RuleActionTypeEnum.SendPortalMessage:
                    ruleAction = new SendPortalMessageAction(subjectId, JsonConvert.DeserializeObject<SendPortalMessageActionParams>(a.Parameters), context);
                    break;
                case (int)RuleActionTypeEnum.SetTicketStatus:
                    // Many ticket cases from here on receive a new SystemCallingUserService
                    // instead of the userService field, together with the service provider and the
                    // rule and action ids.
                    ruleAction = new SetIssueStatusAction(subjectId, JsonConvert.DeserializeObject<SetIssueStatusActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, ruleId, a.Id, null);
                    break;
                case (int)RuleActionTypeEnum.SetTicketPriority:
                    ruleAction = new SetIssuePriorityAction(subjectId, JsonConvert.DeserializeObject<SetIssuePriorityActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, ruleId, a.Id);
                    break;
                case (int)RuleActionTypeEnum.AddTagsToTicket:
                    // The only case that receives the mapper; it also gets the calling user's
                    // service and the logger.
                    ruleAction = new AddTagsToIssueAction(subjectId, JsonConvert.DeserializeObject<AddTagsToIssueActionParams>(a.Parameters), context, userService, logger, mapper, ruleId, a.Id);
                    break;

                case (int)RuleActionTypeEnum.SetTicketUrgency:
                    ruleAction = new SetIssueUrgencyAction(subjectId, JsonConvert.DeserializeObject<SetIssueUrgencyActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, ruleId, a.Id);
                    break;
                case (int)RuleActionTypeEnum.SetTicketImpact:
                    ruleAction = new SetIssueImpactAction(subjectId, JsonConvert.DeserializeObject<IssueImpactActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, ruleId, a.Id);
                    break;
                case (int)RuleActionTypeEnum.AssignPersonsToTicket:
                    // AssignObserversToTicket further down builds this same
                    // AssignPersonListToIssueAction with identical arguments, so any difference
                    // between the two codes has to come from the stored Parameters.
                    ruleAction = new AssignPersonListToIssueAction(subjectId, JsonConvert.DeserializeObject<AssignPersonListToIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, true, ruleId, a.Id);
                    break;
                case (int)RuleActionTypeEnum.RemoveAssigneePersonsFromTicket:
                    ruleAction = new RemoveAssigneePersonsFromIssueAction(subjectId, JsonConvert.DeserializeObject<RemoveAssigneePersonsFromIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.AssignAssigneeGroupToTicket:
                    ruleAction = new AssignAssigneeGroupToIssueAction(subjectId, JsonConvert.DeserializeObject<AssignAssigneeGroupToIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, true, ruleId, a.Id);
                    break;
                case (int)RuleActionTypeEnum.AssignAssigneeGroupAndPersonToTicket:
                    ruleAction = new AssignAssigneeGroupAndPersonToIssueAction(subjectId, JsonConvert.DeserializeObject<AssignAssigneeGroupAndPersonToIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, true, ruleId, a.Id);
                    break;
                case (int)RuleActionTypeEnum.AssignOrganizationsToTicket:
                    ruleAction = new AssignOrganizationListToIssueAction(subjectId, JsonConvert.DeserializeObject<AssignOrganizationListToIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, ruleId, a.Id);
                    break;
                case (int)RuleActionTypeEnum.AddCommentToTicket:
                    ruleAction = new AddCommentToIssueAction(subjectId, JsonConvert.DeserializeObject<AddCommentToIssueActionParams>(a.Parameters), context, serviceProvider, ruleId, a.Id);
                    break;
                case (int)RuleActionTypeEnum.AddTicket:
                    // Here the action id comes before the rule id, while several neighbouring
                    // constructors take ruleId first. The order has to match each constructor's
                    // signature when cases are added or edited.
                    ruleAction = new AddIssueAction(subjectId, JsonConvert.DeserializeObject<AddIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, a.Id, ruleId);
                    break;
                case (int)RuleActionTypeEnum.CloseTicket:
                    ruleAction = new CloseIssueAction(subjectId, JsonConvert.DeserializeObject<CloseIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, ruleId, a.Id);
                    break;
				case (int)RuleActionTypeEnum.CloseAllTicketSubIssues:
					ruleAction = new CloseAllIssueSubIssuesAction(subjectId, JsonConvert.DeserializeObject<CloseAllIssueSubIssuesActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider);
					break;
				case (int)RuleActionTypeEnum.ResumeTicket:
                    ruleAction = new ResumeIssueAction(subjectId, JsonConvert.DeserializeObject<ResumeIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, ruleId, a.Id);
                    break;
                case (int)RuleActionTypeEnum.SetTicketCategory:
                    // The category action receives the Issue object itself rather than its id, and
                    // gets null when there is no Issue subject.
                    var subjectIssue = subjects.OfType<Issue>().FirstOrDefault();
                    ruleAction = new SetIssueCategoryAction(subjectIssue, JsonConvert.DeserializeObject<SetIssueCategoryActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, ruleId, a.Id);
                    break;
                case (int)RuleActionTypeEnum.SetAssetState:
                    // Asset cases use assetId, the first Asset subject's id, or Guid.Empty when
                    // there is none.
                    ruleAction = new SetAssetStateAction(assetId, JsonConvert.DeserializeObject<SetAssetStateActionParams>(a.Parameters), context, userService);
                    break;
                case (int)RuleActionTypeEnum.ConfirmTicket:
                    ruleAction = new ConfirmIssueAction(subjectId, JsonConvert.DeserializeObject<ConfirmIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.AddRedmineTicket:
                    // This case and the next one target the work log id, not the issue id.
                    ruleAction = new AddRedmineIssueAction(issueWorkLogId, JsonConvert.DeserializeObject<AddRedmineIssueActionParams>(a.Parameters), context, userService, logger);
                    break;
                case (int)RuleActionTypeEnum.AddRedmineTimeEntry:
                    ruleAction = new AddRedmineTimeEntryAction(issueWorkLogId, JsonConvert.DeserializeObject<AddRedmineTimeEntryActionParams>(a.Parameters), context, userService, logger);
                    break;
                case (int)RuleActionTypeEnum.SendNotificationToAgent:
                    // The device-task cases share MobileAgentTaskAction and differ only in the
                    // fixed TaskType. This one reads nothing from the definition's Parameters.
                    ruleAction = new MobileAgentTaskAction(agentId, new MobileDeviceTaskActionParams() { TaskType = (int)MobileDeviceTaskType.SendNotification }, context);
                    break;
                case (int)RuleActionTypeEnum.ZoomInAgent:
                    ruleAction = new MobileAgentTaskAction(agentId, new MobileDeviceTaskActionParams() { TaskType = (int)MobileDeviceTaskType.ZoomIn }, context);
                    break;

                case (int)RuleActionTypeEnum.ZoomOutAgent:
                    ruleAction = new MobileAgentTaskAction(agentId, new MobileDeviceTaskActionParams() { TaskType = (int)MobileDeviceTaskType.ZoomOut }, context);
                    break;
                case (int)RuleActionTypeEnum.NotifyInBrowserAgent:
                    // Unlike the other device tasks, the definition's raw Parameters string is
                    // forwarded unchanged as the task parameters.
                    ruleAction = new MobileAgentTaskAction(agentId, new MobileDeviceTaskActionParams() { Parameters = a.Parameters, TaskType = (int)MobileDeviceTaskType.NotifyInBrowser }, context);
                    break;
                case (int)RuleActionTypeEnum.LockDeviceAgent:
                    ruleAction = new MobileAgentTaskAction(agentId, new MobileDeviceTaskActionParams() { TaskType = (int)MobileDeviceTaskType.BlockDevice }, context);
                    break;
                case (int)RuleActionTypeEnum.WindowsAutoFixAgent:
                    ruleAction = new MobileAgentTaskAction(agentId, new MobileDeviceTaskActionParams() { TaskType = (int)MobileDeviceTaskType.WindowsAutofix }, context);
                    break;
                case (int)RuleActionTypeEnum.RestoreBackupAgent:
                    // The stored JSON goes through RestoreBackupParams and is serialized again.
                    // The task therefore receives JSON reshaped to that type's members, not the
                    // stored text.
                    var backupParams = JsonConvert.DeserializeObject<RestoreBackupParams>(a.Parameters);
                    ruleAction = new MobileAgentTaskAction(agentId, new MobileDeviceTaskActionParams() { Parameters = JsonConvert.SerializeObject(backupParams), TaskType = (int)MobileDeviceTaskType.RestoreBackup }, context);
                    break;

                case (int)RuleActionTypeEnum.MDAssignPolicy:
                    // The policy, profile and app-install actions also target the agent id but use
                    // their own action types instead of MobileAgentTaskAction.
                    ruleAction = new AssignMobileDevicePolicyAction(agentId, JsonConvert.DeserializeObject<AssignMobileDevicePolicyActionParams>(a.Parameters), context);
                    break;
                case (int)RuleActionTypeEnum.MDAssignProfile:
                    ruleAction = new AssignMobileDeviceProfileAction(agentId, JsonConvert.DeserializeObject<AssignMobileDeviceProfileActionParams>(a.Parameters), context);
                    break;
                case (int)RuleActionTypeEnum.MDInstallAppAction:
                    ruleAction = new InstallMobileDeviceAppAction(agentId, JsonConvert.DeserializeObject<InstallMobileDeviceAppActionParams>(a.Parameters), context);
                    break;
                case (int)RuleActionTypeEnum.BrivolorRestartAgent:
                    ruleAction = new MobileAgentTaskAction(agentId, new MobileDeviceTaskActionParams() { TaskType = (int)MobileDeviceTaskType.Reboot }, context);
                    break;

                case (int)RuleActionTypeEnum.CreateCIRelation:
                    // The CI relation create, update and remove cases all take subjectId, the
                    // first Issue's id, not relationId.
                    ruleAction = new CreateCIRelationAction(subjectId, JsonConvert.DeserializeObject<CIRelationActionParams>(a.Parameters), context, serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.AssignAssetsToTicket:
                    ruleAction = new AssignAssetsToIssueAction(subjectId, JsonConvert.DeserializeObject<AssignAssetsToIssueActionParams>(a.Parameters), context);
                    break;
                case (int)RuleActionTypeEnum.AssignCIsToTicket:
                    ruleAction = new AssignConfigurationItemsToIssueAction(subjectId, JsonConvert.DeserializeObject<AssignConfigurationItemsToIssueActionParams>(a.Parameters), context);
                    break;
                case (int)RuleActionTypeEnum.TicketHttpRequest:
                    // Both services are resolved through the generic GetService extension, which
                    // yields null when a service is not registered, and are passed into the action
                    // with the logger and provider.
                    var httpRequestQueuer = serviceProvider.GetService<System.Net.Http.IHttpClientFactory>();
                    var httpHost = serviceProvider.GetService<Microsoft.AspNetCore.Hosting.Server.IServer>();
                    ruleAction = new IssueHttpRequestAction(subjectId, JsonConvert.DeserializeObject<IssueHttpRequestActionParams>(a.Parameters), context, a.Id, ruleId, httpRequestQueuer, logger, httpHost, serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.AssignTasksToTicket:
                    ruleAction = new AssignTasksToIssueAction(subjectId, JsonConvert.DeserializeObject<AssignTasksToIssueActionParams>(a.Parameters), context);
                    break;
                case (int)RuleActionTypeEnum.SendAssetEmail:
                    // Every Asset subject's id is passed as ids alongside assetId, which is the
                    // first of them. Example: subjects [A1, Issue, A2] give assetId = A1 and ids =
                    // [A1, A2].
                    var ids = subjects.OfType<Asset>()?.Select(x => x.Id).ToList();
                    ruleAction = new SendEmailAssetAction(assetId, JsonConvert.DeserializeObject<SendEmailAssetActionParams>(a.Parameters), context, logger, serviceProvider, ids);
                    break;
                case (int)RuleActionTypeEnum.SendCIRelationEmail:
                    // Both CI email cases use relationId, the first CIRelation subject's id, and
                    // pass null as their last argument.
                    ruleAction = new SendEmailCIRelationAction(relationId, JsonConvert.DeserializeObject<SendEmailCIRelationActionParams>(a.Parameters), context, null);
                    break;
                case (int)RuleActionTypeEnum.SendEmailCI:
                    ruleAction = new SendEmailCIAction(relationId, JsonConvert.DeserializeObject<SendEmailCIActionParams>(a.Parameters), context, null);
                    break;
                case (int)RuleActionTypeEnum.SendDocumentEmail:
                    // The document cases use documentId; the email case passes null as its last
                    // argument, and the color and status cases get user services as well.
                    ruleAction = new SendDocumentEmailAction(documentId, JsonConvert.DeserializeObject<SendDocumentEmailActionParams>(a.Parameters), context, null);
                    break;
                case (int)RuleActionTypeEnum.SendDocumentSMS:
                    ruleAction = new SendDocumentSMSAction(documentId, JsonConvert.DeserializeObject<SendDocumentSMSActionParams>(a.Parameters), context);
                    break;
                case (int)RuleActionTypeEnum.SetDocumentColor:
                    ruleAction = new SetDocumentColorAction(documentId, JsonConvert.DeserializeObject<SetDocumentColorActionParams>(a.Parameters), context, userService, serviceProvider);
                    break;
                
                case (int)RuleActionTypeEnum.GenerateTicketProtocol:
                    // Protocol generation receives the provider and takes the action id before the
                    // rule id.
                    ruleAction = new GenerateIssueProtocolAction(subjectId, JsonConvert.DeserializeObject<GenerateIssueProtocolActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
                    break;
                case (int)RuleActionTypeEnum.AssignObserversToTicket:
                    // Same construction as AssignPersonsToTicket above.
                    ruleAction = new AssignPersonListToIssueAction(subjectId, JsonConvert.DeserializeObject<AssignPersonListToIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, true, ruleId, a.Id);
                    break;
                case (int)RuleActionTypeEnum.RemoveObserversFromTicket:
                    ruleAction = new RemoveObserversFromIssueAction(subjectId, JsonConvert.DeserializeObject<RemoveObserversFromIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.CopyReporterAttributesToTicket:
                    ruleAction = new CopyReporterAttributesToIssueAction(subjectId, JsonConvert.DeserializeObject<CopyReporterAttributesToIssueActionParams>(a.Parameters), context);
                    break;
                case (int)RuleActionTypeEnum.SetTicketMailboxConfiguration:
                    // Takes the calling user's service and passes ruleId before the action id.
                    ruleAction = new SetIssueMailboxConfigurationAction(subjectId, JsonConvert.DeserializeObject<SetIssueMailboxConfigurationActionParams>(a.Parameters), context, userService, ruleId, a.Id);
                    break;

                case (int)RuleActionTypeEnum.AddUserToDomain:
                    // The domain account cases also target the first Issue's id and receive the
                    // provider with the action and rule ids.
                    ruleAction = new AddUserToDomainAction(subjectId, JsonConvert.DeserializeObject<AddUserToDomainActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
                    break;
                case (int)RuleActionTypeEnum.AddUserToDomainGroup:
                    ruleAction = new AddUserToDomainGroupAction(subjectId, JsonConvert.DeserializeObject<AddUserToDomainGroupActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
                    break;
                case (int)RuleActionTypeEnum.AddUserToDomainGroupBasedOnCIRelation:
                    ruleAction = new AddUserToDomainGroupBasedOnCIRelationAction(subjectId, JsonConvert.DeserializeObject<AddUserToDomainGroupBasedOnCIRelationActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
                    break;
                case (int)RuleActionTypeEnum.AddPersonAbsenceBasedOnIssue:
                    ruleAction = new AddPersonAbsenceBasedOnIssueAction(subjectId, JsonConvert.DeserializeObject<AddPersonAbsenceBasedOnIssueActionParams>(a.Parameters), context, new SystemCallingUserService());
                    break;
                case (int)RuleActionTypeEnum.RemoveUserFromDomainGroup:
                    ruleAction = new RemoveUserFromDomainGroupAction(subjectId, JsonConvert.DeserializeObject<RemoveUserFromDomainGroupActionParams>(a.Parameters), context, logger);
                    break;
                case (int)RuleActionTypeEnum.RemoveUserFromDomainGroupBasedOnCIRelation:
                    ruleAction = new RemoveUserFromDomainGroupBasedOnCIRelationAction(subjectId, JsonConvert.DeserializeObject<RemoveUserFromDomainGroupBasedOnCIRelationActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
                    break;
                case (int)RuleActionTypeEnum.GrantMailboxPermissionsForUser:
                    ruleAction = new GrantMailboxPermissionsForUserAction(subjectId, JsonConvert.DeserializeObject<GrantMailboxPermissionsForUserActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
                    break;

                case (int)RuleActionTypeEnum.AssignObserverGroupToTicket:
                    ruleAction = new AssignObserverGroupToIssueAction(subjectId, JsonConvert.DeserializeObject<AssignObserverGroupToIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, ruleId, a.Id);
                    break;
                case (int)RuleActionTypeEnum.RemoveObserverGroupFromTicket:
                    ruleAction = new RemoveObserverGroupFromIssueAction(subjectId, JsonConvert.DeserializeObject<RemoveObserverGroupFromIssueActionParams>(a.Parameters), context, userService, ruleId, a.Id);
                    break;
                case (int)RuleActionTypeEnum.SetTicketType:
                    ruleAction = new SetIssueTypeAction(subjects.OfType<Issue>().FirstOrDefault(), JsonConvert.DeserializeObject<SetIssueTypeActionParams>(a.Parameters), context, userService, ruleId, a.Id);
                    break;
                case (int)RuleActionTypeEnum.UpdateTicketSubject:
                    ruleAction = new UpdateIssueSubjectAction(subjectId, JsonConvert.DeserializeObject<UpdateIssueSubjectActionParams>(a.Parameters), context, userService, ruleId, a.Id);
                    break;
                case (int)RuleActionTypeEnum.UpdateTicketDescription:
                    ruleAction = new UpdateIssueDescriptionAction(subjectId, JsonConvert.DeserializeObject<UpdateIssueDescriptionActionParams>(a.Parameters), context, userService, ruleId, a.Id);
                    break;
                case (int)RuleActionTypeEnum.AddTicketApproval:
                    // The approval action gets ruleId, and null in the position where similar
                    // ticket actions take the action id.
                    ruleAction = new AddIssueApprovalAction(subjectId, JsonConvert.DeserializeObject<AddIssueApprovalActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, ruleId, null);
                    break;
                case (int)RuleActionTypeEnum.RemoveCIRelation:
                    ruleAction = new RemoveCIRelationAction(subjectId, JsonConvert.DeserializeObject<RemoveCIRelationActionParams>(a.Parameters), context, serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.UpdateCIRelation:
                    ruleAction = new UpdateCIRelationAction(subjectId, JsonConvert.DeserializeObject<CIRelationActionParams>(a.Parameters), context, serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.ImportPersonAbsences:
                    // Built without any subject id, from its parameters, the context and the
                    // logger.
                    ruleAction = new ImportPersonAbsencesAction(JsonConvert.DeserializeObject<ImportPersonAbsencesActionParams>(a.Parameters), context, logger);
                    break;
                case (int)RuleActionTypeEnum.SetAssetOrganizationalStructure:
                    ruleAction = new SetAssetOrganizationalStructureAction(assetId, JsonConvert.DeserializeObject<SetAssetOrganizationalStructureActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.SetAssetLocationStructure:
                    ruleAction = new SetAssetLocationStructureAction(assetId, JsonConvert.DeserializeObject<SetAssetLocationStructureActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.RemoveAssetOrganizationalStructure:
                    // Removing the organizational or location structure from an asset needs no
                    // parameters, so nothing is deserialized for these two cases.
                    ruleAction = new RemoveAssetOrganizationalStructureAction(assetId, context, new SystemCallingUserService(), serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.RemoveAssetLocationStructure:
                    ruleAction = new RemoveAssetLocationStructureAction(assetId, context, new SystemCallingUserService(), serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.SetAssetDictionaryAttributeValue:
                    ruleAction = new SetAssetDictionaryAttributeValueAction(assetId, JsonConvert.DeserializeObject<SetAssetDictionaryAttributeValueActionParams>(a.Parameters), context);
                    break;
                case (int)RuleActionTypeEnum.AssignAssetUser:
                    ruleAction = new AssignUsedByToAssetAction(assetId, JsonConvert.DeserializeObject<AssignUsedByToAssetActionParams>(a.Parameters), context, serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.AssignAssetManager:
                    ruleAction = new AssignManagedByToAssetAction(assetId, JsonConvert.DeserializeObject<AssignManagedByToAssetActionParams>(a.Parameters), context, serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.AssignAssetUserAndManager:
                    ruleAction = new AssignUsedByAndManagedByToAssetAction(assetId, JsonConvert.DeserializeObject<AssignUsedByAndManagedByToAssetActionParams>(a.Parameters), context, serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.SetAssetColor:
                    ruleAction = new SetAssetColorAction(assetId, JsonConvert.DeserializeObject<SetAssetColorActionParams>(a.Parameters), context, userService, serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.UpdateBaseVulnerabilities:
                    // The vulnerability actions take no subject id, only their parameters, the
                    // context and the user services.
                    ruleAction = new UpadateBaseVulnerabilitiesAction(JsonConvert.DeserializeObject<UpadateBaseVulnerabilitiesActionParams>(a.Parameters), context, userService, serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.EvaluateSoftwareVulnerabilities:
                    ruleAction = new EvaluateSoftwareVulnerabilitiesAction(JsonConvert.DeserializeObject<EvaluateSoftwareVulnerabilitiesActionParams>(a.Parameters), context, userService, serviceProvider);
                    break;

                case (int)RuleActionTypeEnum.SendPersonEmail:
                    // Targets personId, the first Person subject's id.
                    ruleAction = new SendPersonEmailAction(personId, JsonConvert.DeserializeObject<SendPersonEmailActionParams>(a.Parameters), context);
                    break;
                case (int)RuleActionTypeEnum.SetTicketCommunicationChannel:
                    ruleAction = new SetIssueCommunicationChannelAction(subjectId, JsonConvert.DeserializeObject<SetIssueCommunicationChannelActionParams>(a.Parameters), context, userService, ruleId, a.Id);
                    break;
                case (int)RuleActionTypeEnum.SyvafenCreateNewTicket:
                    ruleAction = new SyvafenCreateNewTicketAction(subjectId, JsonConvert.DeserializeObject<SyvafenActionParams>(a.Parameters), context, a.Id, ruleId);
                    break;
                case (int)RuleActionTypeEnum.SyvafenUpdateTicket:
                    ruleAction = new SyvafenUpdateTicketAction(subjectId, JsonConvert.DeserializeObject<SyvafenActionParams>(a.Parameters), context, a.Id, ruleId);
                    break;
                case (int)RuleActionTypeEnum.ITMUpdatePersonToWorkstationAssignment:
                    // Every ITM case deserializes ITMActionParams. They differ only in which
                    // subject id they receive: asset, person, organizational structure, location
                    // structure, directory workstation, user group, combined unit or agent.
                    ruleAction = new ITMUpdatePersonToWorkstationAssignmentAction(assetId, JsonConvert.DeserializeObject<ITMActionParams>(a.Parameters), context, a.Id, ruleId);
                    break;
                case (int)RuleActionTypeEnum.ITMRemovePersonToWorkstationAssignment:
                    ruleAction = new ITMRemovePersonToWorkstationAssignmentAction(assetId, JsonConvert.DeserializeObject<ITMActionParams>(a.Parameters), context, a.Id, ruleId);
                    break;
                case (int)RuleActionTypeEnum.ITMAddOrUpdateWorkstation:
                    ruleAction = new ITMAddOrUpdateWorkstationAction(assetId, JsonConvert.DeserializeObject<ITMActionParams>(a.Parameters), context, a.Id, ruleId);
                    break;
                case (int)RuleActionTypeEnum.ITMAddOrUpdatePerson:
                    ruleAction = new ITMAddOrUpdatePersonAction(personId, JsonConvert.DeserializeObject<ITMActionParams>(a.Parameters), context, a.Id, ruleId);
                    break;
                case (int)RuleActionTypeEnum.ITMAddOrUpdateOu:
                    // Receives the organizational structure id only, without the location fallback
                    // that ITMRemoveUnit gets through unitId.
                    ruleAction = new ITMAddOrUpdateOuAction(orgStructureId, JsonConvert.DeserializeObject<ITMActionParams>(a.Parameters), context, a.Id, ruleId);
                    break;
                case (int)RuleActionTypeEnum.ITMAddOrUpdateLocUnit:
                    ruleAction = new ITMAddOrUpdateLocUnitAction(locationStructureId, JsonConvert.DeserializeObject<ITMActionParams>(a.Parameters), context, a.Id, ruleId);
                    break;
                case (int)RuleActionTypeEnum.ITMAddOrUpdateDomainPC:
                    ruleAction = new ITMAddOrUpdateDomainPCAction(dsWorkstationId, JsonConvert.DeserializeObject<ITMActionParams>(a.Parameters), context, a.Id, ruleId);
                    break;
                case (int)RuleActionTypeEnum.ITMAddOrUpdateUserGroup:
					ruleAction = new ITMAddOrUpdateUserGroupAction(groupId, JsonConvert.DeserializeObject<ITMActionParams>(a.Parameters), context, a.Id, ruleId);
					break;
				case (int)RuleActionTypeEnum.ITMRemoveUnit:
                    // The only case that uses unitId.
                    ruleAction = new ITMRemoveUnitAction(unitId, JsonConvert.DeserializeObject<ITMActionParams>(a.Parameters), context, a.Id, ruleId);
                    break;
                case (int)RuleActionTypeEnum.ITMArchiveResource:
                    ruleAction = new ITMArchiveResourceAction(assetId, JsonConvert.DeserializeObject<ITMActionParams>(a.Parameters), context, a.Id, ruleId);
                    break;
                case (int)RuleActionTypeEnum.ITMLiquidateResource:
                    ruleAction = new ITMLiquidateResourceAction(assetId, JsonConvert.DeserializeObject<ITMActionParams>(a.Parameters), context, a.Id, ruleId);
                    break;
                case (int)RuleActionTypeEnum.ITMLiquidateAgent:
                    ruleAction = new ITMLiquidateAgentAction(agentId, JsonConvert.DeserializeObject<ITMActionParams>(a.Parameters), context, a.Id, ruleId);
                    break;
                case (int)RuleActionTypeEnum.InstallProducts:
                    ruleAction = new InstallProductsAction(subjectId, JsonConvert.DeserializeObject<InstallProductsActionParams>(a.Parameters), context, a.Id, ruleId);
                    break;
                case (int)RuleActionTypeEnum.DellWarrantyEndDateUpdate:
                    // Built only from its parameters and the context, with no subject or rule
                    // identifiers.
                    ruleAction = new DellWarrantyEndDateUpdateAction(JsonConvert.DeserializeObject<DellWarrantyEndDateUpdateActionParams>(a.Parameters), context);
                    break;
                case (int)RuleActionTypeEnum.EZDUsersSynchronizationAction:
                    ruleAction = new EZDUsersSynchronizationAction(JsonConvert.DeserializeObject<EZDUsersSynchronizationActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
                    break;
                case (int)RuleActionTypeEnum.AddTicketAuthorToMailFilter:
                    ruleAction = new AddIssueAuthorToMailFilterAction(subjectId, JsonConvert.DeserializeObject<AddIssueAuthorToMailFilterActionParams>(a.Parameters), context, logger);
                    break;
                case (int)RuleActionTypeEnum.AddPersonAccessPermissionListToTicket:
                    ruleAction = new AddPersonAccessPermissionListToIssueAction(subjectId, JsonConvert.DeserializeObject<AddPersonAccessPermissionListToIssueActionParams>(a.Parameters), context);
                    break;
                case (int)RuleActionTypeEnum.AddAccessPermissionListToTicketBasedOnPermissionGroup:
                    ruleAction = new AddAccessPermissionListToIssueBasedOnPermissionGroupAction(subjectId, JsonConvert.DeserializeObject<AddAccessPermissionListToIssueBasedOnPermissionGroupParams>(a.Parameters), context);
                    break;
                case (int)RuleActionTypeEnum.SynchronizeWithDomain:
                    ruleAction = new SynchronizeWithDomainAction(subjectId, JsonConvert.DeserializeObject<SynchronizeWithDomainActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
                    break;
                
                case (int)RuleActionTypeEnum.AddJiraTicket:
                    // This case and the next two take a.Id and ruleId before a null and the
                    // context, a different argument order from most constructors in this switch.
                    ruleAction = new AddJiraIssueAction(subjectId, JsonConvert.DeserializeObject<AddJiraIssueActionParams>(a.Parameters), a.Id, ruleId, null, context);
                    break;
                case (int)RuleActionTypeEnum.AddJiraComment:
                    ruleAction = new AddJiraCommentAction(subjectId, JsonConvert.DeserializeObject<AddJiraCommentActionParams>(a.Parameters), a.Id, ruleId, null, context, serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.TransitionJiraTicket:
                    ruleAction = new TransitionJiraIssueAction(subjectId, JsonConvert.DeserializeObject<TransitionJiraIssueActionParams>(a.Parameters), a.Id, ruleId, null, context);
                    break;
                case (int)RuleActionTypeEnum.SetAssetBitAttributeValue:
                    ruleAction = new SetAssetBitAttributeValueAction(assetId, JsonConvert.DeserializeObject<SetAssetBitAttributeValueActionParams>(a.Parameters), context);
                    break;
                case (int)RuleActionTypeEnum.AddPersonTicket:
                    ruleAction = new AddPersonIssueAction(personId, JsonConvert.DeserializeObject<AddPersonIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, a.Id, ruleId);
                    break;
                case (int)RuleActionTypeEnum.ELRENOSendSecurityIncidentRegister:
                    ruleAction = new ELRENOSendSecurityIncidentRegisterAction(JsonConvert.DeserializeObject<ELRENOSendSecurityIncidentRegisterActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
                    break;
                case (int)RuleActionTypeEnum.ELRENOSendEnovaReport:
                    ruleAction = new ELRENOSendEnovaReportAction(JsonConvert.DeserializeObject<ELRENOSendEnovaReportActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
                    break;
                case (int)RuleActionTypeEnum.TryAssignWorkflowToTicket:
                    // Reads no parameters; it receives only the issue id, the context and the
                    // provider.
                    ruleAction = new TryAssignWorkflowToIssueAction(subjectId, context, serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.DispatchTicketToSubTicketsByConfigurationItems:
                    // Reads no parameters either; it gets a new SystemCallingUserService and the
                    // action and rule ids.
                    ruleAction = new DispatchTicketToSubTicketsByConfigurationItemsAction(subjectId, context, new SystemCallingUserService(), serviceProvider, a.Id, ruleId);
                    break;
                case (int)RuleActionTypeEnum.SetIssueDictionaryAttributeValue:
                    ruleAction = new SetIssueDictionaryAttributeValueAction(subjectId, JsonConvert.DeserializeObject<SetIssueDictionaryAttributeValueActionParams>(a.Parameters), context);
                    break;
                case (int)RuleActionTypeEnum.SetIssueRelatedAssetsState:
                    ruleAction = new SetIssueRelatedAssetsStateAction(subjectId, JsonConvert.DeserializeObject<SetIssueRelatedAssetsStateActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.MiveLinImportUsersFromExternalDb:
                    ruleAction = new MiveLinOracleUserSynchronizationAction(JsonConvert.DeserializeObject<MiveLinOracleUserSynchronizationActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
                    break;
                case (int)RuleActionTypeEnum.ImportUsersFromDeveloperSystem:
                    ruleAction = new ImportUsersFromDeveloperSystemAction(JsonConvert.DeserializeObject<ImportUsersFromDeveloperSystemActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
                    break;
                case (int)RuleActionTypeEnum.EdenUsersSynchronization:
                    ruleAction = new EdenUsersSynchronizationAction(JsonConvert.DeserializeObject<EdenUsersSynchronizationActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
                    break;
                case (int)RuleActionTypeEnum.LiquidateAsset:
                    // The asset liquidation and archive cases target assetId and receive the
                    // provider.
                    ruleAction = new LiquidateAssetAction(assetId, JsonConvert.DeserializeObject<LiquidateAssetActionParams>(a.Parameters), context, serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.ArchiveAsset:
                    ruleAction = new ArchiveAssetAction(assetId, JsonConvert.DeserializeObject<ArchiveAssetActionParams>(a.Parameters), context, serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.AssignPersonToAssetsBasedOnIssue:
                    // This case and the next pass the calling user's service and target the issue
                    // rather than an asset subject.
                    ruleAction = new AssignPersonToAssetsBasedOnIssueAction(subjectId, JsonConvert.DeserializeObject<AssignPersonToAssetsBasedOnIssueActionParams>(a.Parameters), context, serviceProvider, userService, a.Id, ruleId);
                    break;
                case (int)RuleActionTypeEnum.ReturnAssetsFromPersonBasedOnIssue:
                    ruleAction = new ReturnAssetsFromPersonBasedOnIssueAction(subjectId, JsonConvert.DeserializeObject<ReturnAssetsFromPersonBasedOnIssueActionParams>(a.Parameters), context, serviceProvider, userService, a.Id, ruleId);
                    break;
                case (int)RuleActionTypeEnum.PelbefenTransferIssueComment:
                    ruleAction = new PelbefenTransferIssueCommentAction(subjectId, JsonConvert.DeserializeObject<PelbefenTransferIssueCommentActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
                    break;
                case (int)RuleActionTypeEnum.PelbefenTransferIssue:
                    ruleAction = new PelbefenTransferIssueAction(subjectId, JsonConvert.DeserializeObject<PelbefenTransferIssueActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
                    break;
                case (int)RuleActionTypeEnum.GitLabGetProjects:
                    ruleAction = new GitLabGetProjectsAction(subjectId, JsonConvert.DeserializeObject<GitLabGetProjectsActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
                    break;
                case (int)RuleActionTypeEnum.ALNEBEXOracleAssetDataSynchronization:
                    ruleAction = new ALNEBEXOracleAssetDataSynchronizationAction(JsonConvert.DeserializeObject<ALNEBEXOracleAssetDataSynchronizationActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
                    break;
                case (int)RuleActionTypeEnum.SendKnowledgeBasePostEmail:
                    // Uses the first KnowledgeBasePost subject's id and passes null as the last
                    // argument. The publish, archive and remove cases that follow read no
                    // parameters.
                    ruleAction = new SendKnowledgeBasePostEmailAction(knollBasePostId, JsonConvert.DeserializeObject<SendKnowledgebasePostEmailParams>(a.Parameters), context, null);
                    break;
                case (int)RuleActionTypeEnum.PublishKbPost:
                    ruleAction = new PublishKnowledgeBasePostArticleAction(knollBasePostId, userService, serviceProvider, context);
                    break;
                case (int)RuleActionTypeEnum.ArchiveKbPost:
                    ruleAction = new ArchiveKnowledgeBasePostArticleAction(knollBasePostId, userService, serviceProvider, context);
                    break;
                case (int)RuleActionTypeEnum.RemoveKnowledgeBasePostArticle:
                    ruleAction = new RemoveKnowledgeBasePostArticleAction(knollBasePostId, userService, serviceProvider, context);
                    break;
                case (int)RuleActionTypeEnum.SetKnowledgeBasePostArticleStatus:
                    ruleAction = new SetKnowledgeBasePostArticleStatusAction(knollBasePostId, userService, serviceProvider, JsonConvert.DeserializeObject<SetKnowledgeBasePostArticleStatusParams>(a.Parameters), context);
                    break;
                case (int)RuleActionTypeEnum.SetIssueRelatedKnowledgeBasePostStatus:
                    // Works from the issue id rather than a knowledge base post subject.
                    ruleAction = new SetIssueRelatedKnowledgeBasePostStatusAction(subjectId, JsonConvert.DeserializeObject<SetIssueRelatedKnowledgeBasePostStatusActionParams>(a.Parameters), context, userService, serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.SetOrganizationToRelatedAssets:
                    ruleAction = new SetOrganizationToRelatedAssetsAction(subjectId, JsonConvert.DeserializeObject<SetOrganizationToRelatedAssetsParams>(a.Parameters), context, userService, serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.AddIssueWorkTime:
                    ruleAction = new AddIssueWorkTimeAction(subjectId, JsonConvert.DeserializeObject<AddIssueWorkTimeActionParams>(a.Parameters), context, userService, serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.SetJiraIssueLabels:
                    ruleAction = new SetJiraIssueLabelsAction(subjectId, JsonConvert.DeserializeObject<SetJiraIssueLabelsParams>(a.Parameters), context, userService, serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.JiraIssueAssignPerson:
                    // Reads no parameters and needs only the issue id, context and user services.
                    ruleAction = new JiraIssueAssignPersonAction(subjectId, context, userService, serviceProvider);
                    break;
                case (int)RuleActionTypeEnum.JiraSynchronizeData:
                    ruleAction = new JiraSynchronizeDataAction(subjectId, JsonConvert.DeserializeObject<JiraSynchronizeDataParams>(a.Parameters), context, userService, serviceProvider, a.Id, ruleId);
                    break;
                case (int)RuleActionTypeEnum.SetWorkflowStage:
	                ruleAction = new SetWorkflowStageAction(subjectId, JsonConvert.DeserializeObject<SetWorkflowStageActionParams>(a.Parameters), context, userService, serviceProvider);
	                break;
                case (int)RuleActionTypeEnum.VeltatiaSetIssueLocation:
	                // Neither this case nor the next reads any parameters.
	                ruleAction = new VeltatiaSetIssueLocationAction(subjectId, context, userService, serviceProvider);
	                break;
                case (int)RuleActionTypeEnum.VeltatiaSetIssueInventoryNumber:
	                ruleAction = new VeltatiaSetIssueInventoryNumberAction(subjectId, context, userService, serviceProvider);
	                break;
                case (int)RuleActionTypeEnum.JiraTransferIssue:
	                // Parameters are deserialized into a command type from the Web DTO namespace
	                // rather than an action parameter class. The action id is passed with null in
	                // the two positions after it.
	                ruleAction = new JiraTransferIssueAction(subjectId, JsonConvert.DeserializeObject<Web.DTO.HelpDesk.Issue.Commands.JiraTransferIssueCommand>(a.Parameters), a.Id, null, null, context, serviceProvider, userService);
	                break;
				case (int)RuleActionTypeEnum.SetDocumentStatus:
					ruleAction = new SetDocumentStatusAction(documentId, JsonConvert.DeserializeObject<SetDocumentStatusActionParams>(a.Parameters), context, serviceProvider, userService);
					break;
				case (int)RuleActionTypeEnum.AddWorflowStageActionToIssue:
					ruleAction = new AddWorflowStageActionToIssueAction(subjectId, JsonConvert.DeserializeObject<AddWorflowStageActionToIssueActionParams>(a.Parameters), context, serviceProvider);
					break;
				case (int)RuleActionTypeEnum.AISetIssueCategory:
					// The two AI cases share one argument order: issue id, parameters, action id,
					// rule id, a null, then the context and services.
					ruleAction = new AISetIssueCategoryAction(subjectId, JsonConvert.DeserializeObject<AISetIssueCategoryActionParams>(a.Parameters), a.Id, ruleId, null, context, serviceProvider, userService);
					break;
				case (int)RuleActionTypeEnum.AISetIssueSubject:
					ruleAction = new AISetIssueSubjectAction(subjectId, JsonConvert.DeserializeObject<AISetIssueSubjectActionParams>(a.Parameters), a.Id, ruleId, null, context, serviceProvider, userService);
					break;
				case (int)RuleActionTypeEnum.GenerateIssueRelatedPersonProtocol:
					ruleAction = new GenerateIssueRelatedPersonProtocolAction(subjectId, JsonConvert.DeserializeObject<GenerateIssueRelatedPersonProtocolActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
					break;
				case (int)RuleActionTypeEnum.JiraIssueTransferAttachments:
					ruleAction = new JiraIssueTransferAttachmentsAction(subjectId, JsonConvert.DeserializeObject<JiraIssueTransferAttachmentsParams>(a.Parameters), a.Id, ruleId, null, context, serviceProvider, userService);
					break;
				case (int)RuleActionTypeEnum.SetIssueChangeNumber:
					ruleAction = new SetIssueChangeNumberAction(subjectId, JsonConvert.DeserializeObject<SetIssueChangeNumberActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
					break;
				case (int)RuleActionTypeEnum.SetIssueReporter:
					ruleAction = new SetIssueReporterAction(subjectId, JsonConvert.DeserializeObject<SetIssueReporterActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
					break;
				case (int)RuleActionTypeEnum.InheritIssueAttributes:
					ruleAction = new InheritIssueAttributesAction(subjectId, JsonConvert.DeserializeObject<InheritIssueAttributesActionParams>(a.Parameters), context, userService, serviceProvider, a.Id, ruleId);
					break;
				case (int)RuleActionTypeEnum.SetIssueReporterOrganization:
					ruleAction = new SetIssueReporterOrganizationAction(subjectId, JsonConvert.DeserializeObject<SetIssueReporterOrganizationActionParams>(a.Parameters), context, userService, serviceProvider, a.Id, ruleId);
					break;
				case (int)RuleActionTypeEnum.ArchiveIssue:
					ruleAction = new ArchiveIssueAction(subjectId, JsonConvert.DeserializeObject<ArchiveIssueActionParams>(a.Parameters), context, userService, serviceProvider, a.Id, ruleId);
					break;
				case (int)RuleActionTypeEnum.SetAttributesFromIssueContent:
					ruleAction = new SetIssueAttributesFromIssueContentAction(subjectId, JsonConvert.DeserializeObject<SetIssueAttributesFromIssueContentActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
					break;
				case (int)RuleActionTypeEnum.PelbefenSynchronizeData:
                    // Takes no subject id and passes a trailing null after the rule id.
                    ruleAction = new PelbefenSynchronizeDataAction(JsonConvert.DeserializeObject<PelbefenSynchronizeDataActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId, null);
                    break;
				case (int)RuleActionTypeEnum.GalratorCIRelationSyncFromDb:
					// A synchronization case with no subject id.
					ruleAction = new GalratorCIRelationSyncFromDbAction(JsonConvert.DeserializeObject<GalratorCIRelationSyncFromDbParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
					break;
				case (int)RuleActionTypeEnum.BrivolorRun:
					// Targets the issue and gets both user and provider services.
					ruleAction = new BrivolorRunAction(subjectId, JsonConvert.DeserializeObject<BrivolorRunActionParams>(a.Parameters), context, userService, serviceProvider, a.Id, ruleId);
					break;
				case (int)RuleActionTypeEnum.ObviTecImportUsersFromMSSQL:
					ruleAction = new ObviTecDatabaseUserSynchronizationAction(JsonConvert.DeserializeObject<ObviTecDatabaseUserSynchronizationActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
					break;
				case (int)RuleActionTypeEnum.CancelIssue:
					// Cancel and restore take ruleId before the action id, like the close case
					// above.
					ruleAction = new CancelIssueAction(subjectId, JsonConvert.DeserializeObject<CancelIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, ruleId, a.Id);
					break;
				case (int)RuleActionTypeEnum.RestoreIssue:
					ruleAction = new RestoreIssueAction(subjectId, JsonConvert.DeserializeObject<RestoreIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, ruleId, a.Id);
					break;
				case (int)RuleActionTypeEnum.MantisAddIssue:
					ruleAction = new AddMantisIssueAction(subjectId, JsonConvert.DeserializeObject<AddMantisIssueActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
					break;
				// Codes with no case end up here and leave ruleAction null.
				default:
                    break;
            }

            // Returns the built action, or null for an unmatched code. The caller adds the result
            // to its list in either case.
            return ruleAction;
        }
    }
}
