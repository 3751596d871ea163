/*
 * Runs scheduled rules as a background loop: after the host signals work, each pass lists every
 * DralaDex entry, opens a DAOContext per horizon and executes that horizon's due queue entries,
 * marking each with a status (and error text when not executed) before one commit. ExecuteRule
 * picks a path by module and business object. Condition paths turn the rule's condition tree into
 * a map from condition id to a filtered IQueryable, read the matching ids and pass them, with that
 * condition's actions, to Invoke. Invoke builds IRuleAction objects via GetRuleAction, grouping
 * email actions when asked, then queues or runs each. One context serves a whole horizon's pass.
 */
using AutoMapper;
using Kendo.Mvc;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.AssetManagement.RuleActions;
using Pelbefen.BusinessLogic.Services.CMDB.RuleActions;
using Pelbefen.BusinessLogic.Services.Core.RuleActions;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.CMDB;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.WorkSchedules;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.Rules
{
    using DralaDex = Pelbefen.Domain.Entities.DralaDex;
	/// <summary>
	/// Holds no per-run state beyond the services resolved at construction. Every method receives
	/// the horizon's DAOContext explicitly, so one instance serves all horizons in turn.
	/// </summary>
	public class ExecuteScheduledRulesInvoker
	{
		/// <summary>
		/// Creates the system context used to list horizons and one DAOContext per horizon.
		/// DoWorkAsync creates and disposes both.
		/// </summary>
		private readonly DAOContextFactory contextFactory;
		/// <summary>
		/// Kept for resolving further services on demand and passed into many of the actions that
		/// GetRuleAction builds.
		/// </summary>
		private readonly IServiceProvider serviceProvider;
		/// <summary>
		/// Resolved once at construction and shared by every condition and by the actions that take
		/// it. Actions built with a system caller get a new SystemCallingUserService instead.
		/// </summary>
		private readonly ICallingUserService userService;
		/// <summary>
		/// Typed to the RulesInvoker category, so entries from this class are logged under that
		/// category. It is also handed to several actions.
		/// </summary>
		private readonly ILogger<RulesInvoker> logger;
		private readonly IMapper mapper;
		private readonly TimeSpan invokeInterval = TimeSpan.FromMinutes(2);
		/// <summary>
		/// Action codes treated as needing no subject. ExecuteRule leaves them out when deciding
		/// whether a condition-less rule may run. Invoke builds each of them once with Guid.Empty
		/// as subject, instead of once per subject. Order in the list is irrelevant because it is
		/// only searched with Contains.
		/// </summary>
		private readonly List<int> allowedActionsWithoutConditions = new List<int> { 11, 49, 72, 74, 112, 113, 116, 125, 180, 129, 135, 139, 149,148, 151, 152, 168, 169,171, 170,176 };

		/// <summary>
		/// GetService returns null for an unregistered type, and these fields are used without null
		/// checks. The calling user service, the logger and the mapper must therefore all be
		/// registered in the provider.
		/// </summary>
		public ExecuteScheduledRulesInvoker(DAOContextFactory contextFactory, IServiceProvider serviceProvider)
		{
			this.contextFactory = contextFactory;
			this.serviceProvider = serviceProvider;
			userService = (ICallingUserService)serviceProvider.GetService(typeof(ICallingUserService));
			logger = (ILogger<RulesInvoker>)serviceProvider.GetService(typeof(ILogger<RulesInvoker>));
			mapper = (IMapper)serviceProvider.GetService(typeof(IMapper));
		}

		/// <summary>
		/// Runs until the token is seen as cancelled or a pass throws OperationCanceledException.
		/// Each pass waits for the host's signal, processes every horizon and then reports the
		/// outcome to the host.
		/// </summary>
		public async Task DoWorkAsync(CancellationToken token, IHorizonHostedService host)
		{
			logger.LogInformation("ExecuteScheduledRulesInvoker service started");
			// The token is only checked here, between passes. Cancelling while a pass runs lets
			// that pass finish unless a call inside it throws OperationCanceledException.
			while (!token.IsCancellationRequested)
			{
				try
				{
					await host.WaitForWork();

					// The horizon list is read through a short-lived system context, which is
					// disposed before any horizon work starts.
					List<DralaDex> horizons = null;
					using (SystemDAOContext context = contextFactory.CreateContextForSystem())
						horizons = (await context.DralaDexRepository.GetAllAsync()).Data;

					// Horizons are processed one after another. An exception escaping one
					// horizon's Invoke skips the remaining horizons for this pass and is reported
					// as a failure by the general catch.
					foreach (DralaDex h in horizons)
					{
						// Each horizon gets its own context, so its queue edits and its commit are
						// separate from other horizons. A horizon already committed stays
						// committed if a later one fails.
						using (DAOContext context = contextFactory.CreateContextForHorizon(h.Id))
						{
							await Invoke(context);
						}
					}

					// Success is reported only after every horizon has been processed without an
					// escaping exception.
					await host.ReportWorkStatus(WorkScheduleStatus.Success);
				}
				catch (OperationCanceledException)
				{
					// Cancellation ends the method outright, so the stop message at the end is not
					// logged on this path.
					await host.ReportWorkStatus(WorkScheduleStatus.Cancelled);
					return;
				}
				catch (Exception ex)
				{
					// Any other exception is logged, marks the service as crashed and reports the
					// failure with the exception text. The loop does not exit; it goes back to
					// waiting for the next signal.
					logger.LogError(ex, "ExecuteScheduledRulesInvoker service crashed");
					host.SetState(HostedServiceState.Crashed, ex.ToString());
					await host.TryReportWorkStatus(WorkScheduleStatus.Failed, ex.ToString());
				}
			}

			// Reached only when the token is seen as cancelled at the top of the loop.
			logger.LogInformation("ExecuteScheduledRulesInvoker service stopped");
		}

		/// <summary>
		/// Executes the due queue entries of one horizon. Status 1 means the rule ran, 3 that the
		/// parent rule was inactive, and 2 that execution threw; the exception text then goes into
		/// Error. A failing entry doesn't stop the others, and all edits are saved by a single
		/// commit at the end.
		/// </summary>
		private async Task Invoke(DAOContext context)
		{
			try
			{
				// Due entries are selected against local time from DateTime.Now, while the
				// cancellation message below stamps UTC.
				List<ScheduledRuleQueue> scheduledRules = (await context.ScheduledRuleQueueRepository.GetAllToExecute(DateTime.Now)).Data;

				foreach (ScheduledRuleQueue r in scheduledRules)
				{
					try
					{
						// Activity is read from the rule repository at run time, so a rule
						// deactivated after the entry was queued is cancelled instead of executed.
						if (await RuleIsActive(context, r.RuleId))
						{
							// r.Rule must be loaded together with the queue entry, because
							// ExecuteRule reads its Id, Module, BusinessObject and sorting, and
							// the cancel message reads its Name.
							await ExecuteRule(context, r.Rule);
							r.Status = 1;
						}
						else
						{
							r.Error = $"Scheduled rule canceled at {DateTime.UtcNow.ToString("G")}, because parent rule '{r.Rule.Name}' is not active";
							r.Status = 3;
						}
					}
					catch (Exception ex)
					{
						// Catching per entry keeps one failing rule from losing the status updates
						// of the other entries in this batch.
						r.Error = ex.ToString();
						r.Status = 2;
					}
					// Every entry is edited whatever its outcome, so status and error are saved
					// for executed, cancelled and failed entries alike.
					await context.ScheduledRuleQueueRepository.EditAsync(r);
				}
				// Nothing is persisted until this commit. If it throws, none of the statuses for
				// this horizon are saved, and the exception reaches DoWorkAsync through the
				// rethrow.
				await context.CommitAsync();
			}
			catch (Exception ex)
			{
				// Logged here with the horizon-level message, then rethrown so that DoWorkAsync
				// reports the pass as failed.
				logger.LogError(ex, "ExecuteScheduledRulesInvoker failed to process scheduled rules");
				throw;
			}
		}

		/// <summary>
		/// Takes only the rule id and asks the repository, so the answer does not depend on
		/// whatever state the loaded r.Rule holds.
		/// </summary>
		private async Task<bool> RuleIsActive(DAOContext context, Guid ruleId)
		{
			return await context.RuleDefinitionRepository.GetRuleIsActive(ruleId);
		}

		/// <summary>
		/// Chooses how a rule finds its subjects. Condition-driven modules run their condition tree
		/// twice, first for true branches and then for false. Rules without conditions run their
		/// actions with no subjects. None-module rules act on filtered agents. Any other module
		/// runs actions with an empty subject list.
		/// </summary>
		private async Task ExecuteRule(DAOContext context, RuleDefinition r)
		{
			List<RuleConditionDefinition> conditions = (await context.RuleConditionDefinitionRepository.GetAllAssociatedWithRule(r.Id, new DataQuery())).Data;
			// Only actions whose codes are outside allowedActionsWithoutConditions count as
			// automatic here; the listed ones can run without a subject.
			List<RuleActionDefinition> automaticActions = (await context.RuleActionDefinitionRepository.GetAllAssociatedWithRule(r.Id)).Data.Where(x => !allowedActionsWithoutConditions.Contains(x.ActionCode)).ToList();

			// A rule with no conditions but at least one automatic action is skipped, except in
			// the None module. For example, zero conditions and one action with an unlisted code
			// returns here and nothing runs. If every action code is listed, execution continues
			// and InvokeActions runs them.
			if (conditions.Count == 0 && automaticActions.Count > 0 && r.Module != (int)MHModule.None)
				return;

			// Filled only in the None branch. The fallback branch at the end passes this
			// still-empty id list to Invoke.
			List<BaseModel> subjects = new List<BaseModel>();
			if (r.Module == (int)MHModule.DocumentManagement)
			{
				if (conditions != null && conditions.Count > 0)
				{
					// The true pass runs before the false pass, and each builds its own query map.
					// One subject can therefore be acted on in both passes, if it reaches an
					// invoking condition on each branch.
					await InvokeDocumentActions(context, r, conditions, true);
					await InvokeDocumentActions(context, r, conditions, false);
				}
				else
				{
					// With no conditions, the rule's actions run with an empty subject list;
					// Invoke then decides, per action code, what that yields.
					await InvokeActions(context, r.Id);
				}
			}
			else if (r.Module == (int)MHModule.None)
			{
				// For NonBusiness rules the subjects are Android agents filtered by the agent
				// conditions. The rule's actions are then invoked for them.
				IQueryable<AgentEF> agentQueryable = BuildAgentDataFilter(conditions, context);
				// Agent entities are read through the filter and upcast to BaseModel only so their
				// ids can be taken.
				subjects = (await context.AgentRepository.GetAllAsync(agentQueryable, new DataQuery())).Data.Select(x => x as BaseModel).ToList();
				// Uses every action of the rule, re-read here, regardless of which condition it
				// hangs on. The agent conditions act only as a filter, with no branching.
				await Invoke(subjects.Select(x => x.Id).ToList(), (await context.RuleActionDefinitionRepository.GetAllAssociatedWithRule(r.Id)).Data, context, r.Id);
			}
			else
			{
				// Checked before the plain HelpDesk case because knowledge base posts share the
				// HelpDesk module value. Swapping the order would send them through the issue
				// path.
				if (r.Module == (int)MHModule.HelpDesk && r.BusinessObject == (int)BusinessObjectType.KnowledgeBasePost)
				{
					if (conditions != null && conditions.Count > 0)
					{
						await InvokeKnowledgeBaseActions(context, r, conditions, true);
						await InvokeKnowledgeBaseActions(context, r, conditions, false);
					} else
					{
						await InvokeActions(context, r.Id);
					}
				}
				else if (r.Module == (int)MHModule.HelpDesk)
				{
					if (conditions != null && conditions.Count > 0)
					{
						await InvokeIssueActions(context, r, conditions, true);
						await InvokeIssueActions(context, r, conditions, false);
						
					} else
					{
						await InvokeActions(context, r.Id);
					}
				}
				else if (r.Module == (int)MHModule.AssetManagement)
				{
					// Only the Asset business object has a condition path here. Any other
					// asset-module rule, even one with conditions, runs its actions with no
					// subjects.
					if (r.BusinessObject == (int)BusinessObjectType.Asset && conditions != null && conditions.Count > 0)
					{
						await InvokeAssetActions(context, r, conditions, true);
						await InvokeAssetActions(context, r, conditions, false);
					} else
					{
						await InvokeActions(context, r.Id);
					}
				}
				else if (r.Module == (int)MHModule.CMDB)
				{
					// CMDB rules whose business object is neither CIRelation nor ConfigurationItem
					// fail both tests and do nothing.
					if (r.BusinessObject == (int)BusinessObjectType.CIRelation)
					{
						if (conditions != null && conditions.Count > 0)
						{
							await InvokeCIRelationActions(context, r, conditions, true);
							await InvokeCIRelationActions(context, r, conditions, false);
						}
						else
						{
							await InvokeActions(context, r.Id);
						}
					}
					else if (r.BusinessObject == (int)BusinessObjectType.ConfigurationItem)
					{
						if (conditions != null && conditions.Count > 0)
						{
							await InvokeCIActions(context, r, conditions, true);
							await InvokeCIActions(context, r, conditions, false);
						}
						else
						{
							await InvokeActions(context, r.Id);
						}
					}
				}
				else
				{
					// Fallback for other modules: actions linked to the rule's conditions are
					// preferred, and all rule actions are used only when none are linked.
					// Conditions are not evaluated here, so either way Invoke gets an empty
					// subject list.
					List<RuleActionDefinition> actions = (await context.RuleActionDefinitionRepository.GetAllAssociatedWithConditions(conditions.Select(x => x.Id).ToList())).Data;
					if (actions.Count > 0)
					{
						await Invoke(subjects.Select(x => x.Id).ToList(), actions, context, r.Id);
					}
					else
					{
						actions = (await context.RuleActionDefinitionRepository.GetAllAssociatedWithRule(r.Id)).Data;
						await Invoke(subjects.Select(x => x.Id).ToList(), actions, context, r.Id);
					}
				}
			}
		}
		
		/// <summary>
		/// Turns action definitions into IRuleAction objects for the given subjects, then runs them
		/// in the order built. Email-type actions honour IsGrouped: grouped means one action
		/// carrying every id; otherwise there is one action per id, each carrying a one-item list.
		/// A definition whose branch doesn't reach a continue falls through to the generic
		/// per-subject path at the end of the loop body.
		/// </summary>
		private async Task Invoke(List<Guid> subjectIds, List<RuleActionDefinition> actionDefinitions, DAOContext context, Guid ruleId)
		{
			List<IRuleAction> actions = new List<IRuleAction>();
			foreach (RuleActionDefinition a in actionDefinitions)
			{
				if (a.ActionCode == (int)RuleActionTypeEnum.SendAssetEmail)
				{
					// Not grouped and no subjects: neither branch continues, so the definition
					// drops to the generic path. There it gets an action only if it passes the
					// module test.
					SendEmailAssetActionParams parameters = JsonConvert.DeserializeObject<SendEmailAssetActionParams>(a.Parameters);
					if (parameters.IsGrouped)
					{
						// FirstOrDefault on an empty list gives Guid.Empty, so a grouped action
						// can be built with no real subject and an empty id list.
						actions.Add(new SendEmailAssetAction(subjectIds.FirstOrDefault(), parameters, context, logger, serviceProvider, subjectIds));
						continue;
					}
					else if (subjectIds.Count > 0)
					{
						foreach (Guid id in subjectIds)
						{
							List<Guid> singleIssueList = new List<Guid>();
							singleIssueList.Add(id);
							actions.Add(new SendEmailAssetAction(id, parameters, context, logger, serviceProvider, singleIssueList));
						}
						continue;
					}

				}
				else if (a.ActionCode == (int)RuleActionTypeEnum.SendCIRelationEmail)
				{
					var parameters = JsonConvert.DeserializeObject<SendEmailCIRelationActionParams>(a.Parameters);
					// Unlike the other email codes, more than one id also forces a single combined
					// action. An ungrouped definition with exactly one id, or with none, goes to
					// the generic path. For example, three ids, not grouped, yield one action
					// carrying all three.
					if (parameters.IsGrouped || subjectIds.Count > 1)
					{
						actions.Add(new SendEmailCIRelationAction(subjectIds.FirstOrDefault(), parameters, context, subjectIds));
						continue;
					}
				}
				else if (a.ActionCode == (int)RuleActionTypeEnum.SendEmailCI)
				{
					var parameters = JsonConvert.DeserializeObject<SendEmailCIActionParams>(a.Parameters);
					if (parameters.IsGrouped)
					{
						actions.Add(new SendEmailCIAction(subjectIds.FirstOrDefault(), parameters, context, subjectIds));
						continue;
					}
					else if (subjectIds.Count > 0)
					{
						// One action per configuration item, each given only its own id in the
						// list.
						foreach (Guid id in subjectIds)
						{
							List<Guid> singleIssueList = new List<Guid>();
							singleIssueList.Add(id);
							actions.Add(new SendEmailCIAction(id, parameters, context, singleIssueList));
						}
						continue;
					}

				} else if (a.ActionCode == (int)RuleActionTypeEnum.SendDocumentEmail)
				{
					SendDocumentEmailActionParams parameters = JsonConvert.DeserializeObject<SendDocumentEmailActionParams>(a.Parameters);
					// Grouped or not, any non-empty id list gives one combined action. Only an
					// ungrouped definition with no ids reaches the generic path.
					if (parameters.IsGrouped || subjectIds.Count >= 1)
					{
						actions.Add(new SendDocumentEmailAction(subjectIds.FirstOrDefault(), parameters, context, subjectIds));
						continue;
					}
				}
				else if (a.ActionCode == (int)RuleActionTypeEnum.SendKnowledgeBasePostEmail)
				{
					SendKnowledgebasePostEmailParams parameters = JsonConvert.DeserializeObject<SendKnowledgebasePostEmailParams>(a.Parameters);
					// Same grouping rule as the asset and configuration item emails: one combined
					// action when grouped, otherwise one per post.
					if (parameters.IsGrouped)
					{
						actions.Add(new SendKnowledgeBasePostEmailAction(subjectIds.FirstOrDefault(), parameters, context, subjectIds));
						continue;
					}
					else if (subjectIds.Count > 0)
					{
						foreach (Guid id in subjectIds)
						{
							List<Guid> singleIssueList = new List<Guid>();
							singleIssueList.Add(id);
							actions.Add(new SendKnowledgeBasePostEmailAction(id, parameters, context, singleIssueList));
						}
						continue;
					}
				}

                else if (a.ActionCode == (int)RuleActionTypeEnum.SendEmail)
                {
					SendEmailActionParams parameters = JsonConvert.DeserializeObject<SendEmailActionParams>(a.Parameters);
					// SendEmailAction parameters are marked auto-submitted wherever this class
					// builds them, here and in GetRuleAction.
					parameters.AutoSubmitted = true;
					// By default the action covers every subject. The per-subject loop below
					// gives each action its own parameters holding a single id.
					parameters.IssueIds = subjectIds;
					if (parameters.IsGrouped)
					{
						actions.Add(new SendEmailAction(subjectIds.FirstOrDefault(), parameters, context, a.Id, ruleId, logger, serviceProvider));
						continue;
					}
					else if (subjectIds.Count > 0)
					{
						foreach (Guid id in subjectIds)
						{
							// Re-deserialized for each id rather than reusing parameters, so
							// setting IssueIds for one action cannot alter the list held by
							// another.
							SendEmailActionParams singleParameters = JsonConvert.DeserializeObject<SendEmailActionParams>(a.Parameters);
							singleParameters.AutoSubmitted = true;
							singleParameters.IssueIds = new List<Guid>();
							singleParameters.IssueIds.Add(id);
							actions.Add(new SendEmailAction(id, singleParameters, context, a.Id, ruleId, logger, serviceProvider));
						}
						continue;
					}
				}
                else if(allowedActionsWithoutConditions.Contains(a.ActionCode))
				{
					actions.Add(GetRuleAction(Guid.Empty, a, context, ruleId));
					continue;
				}
				// Generic path: one action per subject, each from GetRuleAction. That method
				// returns null for a code without a case, so every code arriving here needs a case
				// there, since the execution loop reads IsQueuable on each entry.
				foreach (Guid subjectId in subjectIds)
					actions.Add(GetRuleAction(subjectId, a, context, ruleId));
				// With no subjects, only definitions whose Module is 2 or CMDB get an action, with
				// a freshly generated Guid as subject; any other definition yields nothing. For
				// example, InvokeActions with one CMDB action of an unlisted code builds exactly
				// one action.
				if (!subjectIds.Any())
				{
					if (a.Module == 2 ||  a.Module ==  (int)MHModule.CMDB  )
						actions.Add(GetRuleAction(Guid.NewGuid(), a, context, ruleId));
				}
			}
			// Queueable actions are handed over with AddToQueueAsync; the rest run now, one after
			// another. An exception stops the remaining actions and reaches Invoke(context), which
			// marks the queue entry with status 2.
			foreach (IRuleAction action in actions)
			{
				if (action.IsQueuable)
				{
					await action.AddToQueueAsync();
				}
				else
				{
					await action.DoActionAsync();
				}
			}
		}

		/// <summary>
		/// Builds sorting for the issue id query from the rule's JSON Sorting and SecondSorting,
		/// each holding a field and a direction. An empty or null string adds nothing, so the
		/// result has zero, one or two sorts, in that order.
		/// </summary>
		private DataQuery BuildDataQuery(RuleDefinition r)
		{
			DataQuery dataQuery = new DataQuery();
			dataQuery.DataSourceRequest = new DataSourceRequest();
			dataQuery.DataSourceRequest.Sorts = new List<SortDescriptor>();
			if (!string.IsNullOrEmpty(r.Sorting))
			{
				SortingSerialized sorting = JsonConvert.DeserializeObject<SortingSerialized>(r.Sorting);
				// Only the exact text asc sorts ascending; any other dir, including null or ASC,
				// sorts descending. For example, field X with dir desc gives a descending sort on
				// X.
				SortDescriptor sort = new SortDescriptor(sorting.field, sorting.dir == "asc" ? ListSortDirection.Ascending : ListSortDirection.Descending);
				dataQuery.DataSourceRequest.Sorts.Add(sort);
			}
			if (!string.IsNullOrEmpty(r.SecondSorting))
			{
				SortingSerialized sorting = JsonConvert.DeserializeObject<SortingSerialized>(r.SecondSorting);
				SortDescriptor sort = new SortDescriptor(sorting.field, sorting.dir == "asc" ? ListSortDirection.Ascending : ListSortDirection.Descending);
				dataQuery.DataSourceRequest.Sorts.Add(sort);
			}
			return dataQuery;
		}

		/// <summary>
		/// Shape of the JSON sort settings. Newtonsoft matches property names without regard to
		/// case, so these lowercase names also read Field or Dir keys.
		/// </summary>
		public class SortingSerialized
		{
			public string field { get; set; }

			public string dir { get; set; }
		}
		
		/// <summary>
		/// Builds the condition map for issues. The starting condition, or the first condition when
		/// StartingConditionId matches none, is seeded with the whole issue set, and the recursive
		/// builder adds one entry per reachable condition. First throws on an empty list, so this
		/// runs only when the rule has conditions.
		/// </summary>
		private async Task<Dictionary<Guid, IQueryable<IssueEF>>> BuildIssueConditionListQuery(DAOContext context, RuleDefinition r, bool actionsOnTrue)
		{
			Dictionary<Guid, IQueryable<IssueEF>> result = new Dictionary<Guid, IQueryable<IssueEF>>();
			List<RuleConditionDefinition> orderedConditions = (await context.RuleConditionDefinitionRepository.GetAllAssociatedWithRule(r.Id, new DataQuery())).Data.ToList();
			RuleConditionDefinition startingContoionDefinition = orderedConditions.Where(c => c.Id == r.StartingConditionId).FirstOrDefault() ?? orderedConditions.First();

			IQueryable<IssueEF> issueDataQuery = context.IssueRepository.EFContext;

			result.Add(startingContoionDefinition.Id, issueDataQuery);

			this.BuidlIssueConditionQuery(context, result, orderedConditions, startingContoionDefinition.Id, actionsOnTrue);
			return result;
		}

		/// <summary>
		/// Depth-first walk from one condition. Each true or false successor gets a new entry: this
		/// condition's incoming query narrowed by its true or false filter, and the walk continues
		/// there. Last, if this condition invokes actions on the current pass's branch, its own
		/// entry is narrowed the same way. This comes after the successors so they read the
		/// incoming query, not the narrowed one.
		/// </summary>
		private void BuidlIssueConditionQuery(DAOContext context, Dictionary<Guid, IQueryable<IssueEF>> result, List<RuleConditionDefinition> orderedConditions, Guid conditionId, bool actionsOnTrue)
		{
			RuleConditionDefinition conditionDefinition = orderedConditions.Where(x => x.Id == conditionId).FirstOrDefault();

			// The factory gets a blank Issue only to pick the condition type. The casts below
			// require the result to be an IssueCondition.
			ISubjectCondition condition = new SubjectConditionFactory().Create(new List<BaseModel> { new Issue() }, conditionDefinition, context, userService);
			if (conditionDefinition.ContinueWithCheckIfTrue != null)
			{
				Guid newConditionId = conditionDefinition.ContinueWithCheckIfTrue.Value;
				// Add throws ArgumentException when a condition is reached a second time,
				// including through a cycle. result[conditionDefinition.Id] and
				// result[conditionId] are the same entry, because the lookup matched on
				// conditionId.
				result.Add(newConditionId, ((IssueCondition)condition).GetDataQueryOnTrue(result[conditionDefinition.Id]));
				this.BuidlIssueConditionQuery(context, result, orderedConditions, newConditionId, actionsOnTrue);
			}
			if (conditionDefinition.ContinueWithCheckIfFalse != null)
			{
				Guid newConditionId = conditionDefinition.ContinueWithCheckIfFalse.Value;
				result.Add(newConditionId, ((IssueCondition)condition).GetDataQueryOnFalse(result[conditionId]));
				this.BuidlIssueConditionQuery(context, result, orderedConditions, newConditionId, actionsOnTrue);
			}
			// Worked example: A starts, A true leads to B, and B invokes on true. A is seeded with
			// all issues; A adds B as A.true(all); B has no successors and becomes
			// B.true(A.true(all)). A keeps all issues but has no true actions, so only B acts, on
			// issues passing both conditions.
			if (actionsOnTrue && conditionDefinition.InvokeActionsIfTrue)
			{
				result[conditionDefinition.Id] = ((IssueCondition)condition).GetDataQueryOnTrue(result[conditionId]);
			}
			if (!actionsOnTrue && conditionDefinition.InvokeActionsIfFalse)
			{
				result[conditionDefinition.Id] = ((IssueCondition)condition).GetDataQueryOnFalse(result[conditionId]);
			}
		}

		/// <summary>
		/// For each map entry, loads the actions linked to that condition for the current branch.
		/// Entries whose condition doesn't invoke on this branch keep an empty list and are
		/// skipped. Ids are read with the rule's sorting, and Invoke runs only when at least one id
		/// matches.
		/// </summary>
		private async Task InvokeIssueActions(DAOContext context, RuleDefinition r, List<RuleConditionDefinition> conditions, bool actionsOnTrue)
		{
			foreach (KeyValuePair<Guid, IQueryable<IssueEF>> pair in await this.BuildIssueConditionListQuery(context, r, actionsOnTrue))
			{
				List<RuleActionDefinition> actions = new List<RuleActionDefinition>();
				RuleConditionDefinition condition = conditions.Where(x => x.Id == pair.Key).FirstOrDefault();

				if (actionsOnTrue && condition.InvokeActionsIfTrue)
				{
					actions = (await context.RuleActionDefinitionRepository.GetAllAssociatedWithCondition(condition.Id, true)).Data;
				}
				if (!actionsOnTrue && condition.InvokeActionsIfFalse)
				{
					actions = (await context.RuleActionDefinitionRepository.GetAllAssociatedWithCondition(condition.Id, false)).Data;
				}
				if (actions.Count > 0)
				{
					// The ids are read into a list before any action runs, so the actions work on
					// the set that matched at query time.
					List<Guid> issueIds = await context.IssueRepository.GetAllIdsAsync(pair.Value, BuildDataQuery(r));
					if (issueIds.Count > 0)
					{
						await Invoke(issueIds, actions, context, r.Id);
					}
				}
			}
		}

		/// <summary>
		/// Runs every action of the rule with an empty subject list, for rules that have no
		/// conditions. Invoke then decides, per code, whether anything is built.
		/// </summary>
		private async Task InvokeActions(DAOContext context, Guid ruleId)
		{
			List<RuleActionDefinition> actions = (await context.RuleActionDefinitionRepository.GetAllAssociatedWithRule(ruleId)).Data;
			if (actions.Count > 0)
			{
				await Invoke(new List<Guid>(), actions, context, ruleId);
			}
		}

		/// <summary>
		/// Same seeding as the issue map, over CI relations.
		/// </summary>
		private async Task<Dictionary<Guid, IQueryable<ConfigurationItemRelationEF>>> BuildCIRelationConditionListQuery(DAOContext context, RuleDefinition r, bool actionsOnTrue)
		{
			Dictionary<Guid, IQueryable<ConfigurationItemRelationEF>> result = new Dictionary<Guid, IQueryable<ConfigurationItemRelationEF>>();
			List<RuleConditionDefinition> orderedConditions = (await context.RuleConditionDefinitionRepository.GetAllAssociatedWithRule(r.Id, new DataQuery())).Data.ToList();
			RuleConditionDefinition startingContoionDefinition = orderedConditions.Where(c => c.Id == r.StartingConditionId).FirstOrDefault() ?? orderedConditions.First();

			IQueryable<ConfigurationItemRelationEF> ciRelationDataQuery = context.CIRelationRepository.EFContext;

			result.Add(startingContoionDefinition.Id, ciRelationDataQuery);

			this.BuidlCIRelationConditionQuery(context, result, orderedConditions, startingContoionDefinition.Id, actionsOnTrue);
			return result;
		}
		/// <summary>
		/// Same seeding as the issue map, over configuration items.
		/// </summary>
		private async Task<Dictionary<Guid, IQueryable<ConfigurationItemEF>>> BuildCIConditionListQuery(DAOContext context, RuleDefinition r, bool actionsOnTrue)
		{
			Dictionary<Guid, IQueryable<ConfigurationItemEF>> result = new Dictionary<Guid, IQueryable<ConfigurationItemEF>>();
			List<RuleConditionDefinition> orderedConditions = (await context.RuleConditionDefinitionRepository.GetAllAssociatedWithRule(r.Id, new DataQuery())).Data.ToList();
			RuleConditionDefinition startingContoionDefinition = orderedConditions.Where(c => c.Id == r.StartingConditionId).FirstOrDefault() ?? orderedConditions.First();

			IQueryable<ConfigurationItemEF> ciDataQuery = context.ConfigurationItemRepository.EFContext;

			result.Add(startingContoionDefinition.Id, ciDataQuery);

			this.BuidlCIConditionQuery(context, result, orderedConditions, startingContoionDefinition.Id, actionsOnTrue);
			return result;
		}

		/// <summary>
		/// Same walk as the issue builder, applied to CI relations, with one extra step that drops
		/// entries no one acts on.
		/// </summary>
		private void BuidlCIRelationConditionQuery(DAOContext context, Dictionary<Guid, IQueryable<ConfigurationItemRelationEF>> result, List<RuleConditionDefinition> orderedConditions, Guid conditionId, bool actionsOnTrue)
		{
			RuleConditionDefinition conditionDefinition = orderedConditions.Where(x => x.Id == conditionId).FirstOrDefault();

			ISubjectCondition condition = new SubjectConditionFactory().Create(new List<BaseModel> { new CIRelation() }, conditionDefinition, context, userService);
			if (conditionDefinition.ContinueWithCheckIfTrue != null)
			{
				Guid newConditionId = conditionDefinition.ContinueWithCheckIfTrue.Value;
				result.Add(newConditionId, ((CIRelationCondition)condition).GetDataQueryOnTrue(result[conditionDefinition.Id]));
				this.BuidlCIRelationConditionQuery(context, result, orderedConditions, newConditionId, actionsOnTrue);
			}
			if (conditionDefinition.ContinueWithCheckIfFalse != null)
			{
				Guid newConditionId = conditionDefinition.ContinueWithCheckIfFalse.Value;
				result.Add(newConditionId, ((CIRelationCondition)condition).GetDataQueryOnFalse(result[conditionId]));
				this.BuidlCIRelationConditionQuery(context, result, orderedConditions, newConditionId, actionsOnTrue);
			}
			// A condition that has successors but doesn't invoke actions on this branch is
			// removed, since its successors already hold their own narrowed queries. This removal
			// and the narrowing below exclude each other, so the narrowing never reads a removed
			// key. A leaf that doesn't invoke keeps its entry and is skipped later because it has
			// no actions.
			if ((conditionDefinition.ContinueWithCheckIfTrue != null || conditionDefinition.ContinueWithCheckIfFalse != null) && !(actionsOnTrue ? conditionDefinition.InvokeActionsIfTrue : conditionDefinition.InvokeActionsIfFalse))
			{
				result.Remove(conditionDefinition.Id);
			}
			if (actionsOnTrue && conditionDefinition.InvokeActionsIfTrue)
			{
				result[conditionDefinition.Id] = ((CIRelationCondition)condition).GetDataQueryOnTrue(result[conditionId]);
			}
			if (!actionsOnTrue && conditionDefinition.InvokeActionsIfFalse)
			{
				result[conditionDefinition.Id] = ((CIRelationCondition)condition).GetDataQueryOnFalse(result[conditionId]);
			}
		}
		/// <summary>
		/// Configuration item version of the walk, with the same removal rule as the CI relation
		/// builder.
		/// </summary>
		private void BuidlCIConditionQuery(DAOContext context, Dictionary<Guid, IQueryable<ConfigurationItemEF>> result, List<RuleConditionDefinition> orderedConditions, Guid conditionId, bool actionsOnTrue)
		{
			RuleConditionDefinition conditionDefinition = orderedConditions.Where(x => x.Id == conditionId).FirstOrDefault();

			ISubjectCondition condition = new SubjectConditionFactory().Create(new List<BaseModel> { new ConfigurationItem() }, conditionDefinition, context, userService);
			if (conditionDefinition.ContinueWithCheckIfTrue != null)
			{
				Guid newConditionId = conditionDefinition.ContinueWithCheckIfTrue.Value;
				result.Add(newConditionId, ((ConfigurationItemCondition)condition).GetDataQueryOnTrue(result[conditionDefinition.Id]));
				this.BuidlCIConditionQuery(context, result, orderedConditions, newConditionId, actionsOnTrue);
			}
			if (conditionDefinition.ContinueWithCheckIfFalse != null)
			{
				Guid newConditionId = conditionDefinition.ContinueWithCheckIfFalse.Value;
				result.Add(newConditionId, ((ConfigurationItemCondition)condition).GetDataQueryOnFalse(result[conditionId]));
				this.BuidlCIConditionQuery(context, result, orderedConditions, newConditionId, actionsOnTrue);
			}
			if ((conditionDefinition.ContinueWithCheckIfTrue != null || conditionDefinition.ContinueWithCheckIfFalse != null) && !(actionsOnTrue ? conditionDefinition.InvokeActionsIfTrue : conditionDefinition.InvokeActionsIfFalse))
			{
				result.Remove(conditionDefinition.Id);
			}
			if (actionsOnTrue && conditionDefinition.InvokeActionsIfTrue)
			{
				result[conditionDefinition.Id] = ((ConfigurationItemCondition)condition).GetDataQueryOnTrue(result[conditionId]);
			}
			if (!actionsOnTrue && conditionDefinition.InvokeActionsIfFalse)
			{
				result[conditionDefinition.Id] = ((ConfigurationItemCondition)condition).GetDataQueryOnFalse(result[conditionId]);
			}
		}

		/// <summary>
		/// Runs the CI relation tree for one branch. Unlike the issue path, ids are read without
		/// sorting.
		/// </summary>
		private async Task InvokeCIRelationActions(DAOContext context, RuleDefinition r, List<RuleConditionDefinition> conditions, bool actionsOnTrue)
		{
			foreach (KeyValuePair<Guid, IQueryable<ConfigurationItemRelationEF>> pair in await this.BuildCIRelationConditionListQuery(context, r, actionsOnTrue))
			{
				List<RuleActionDefinition> actions = new List<RuleActionDefinition>();
				RuleConditionDefinition condition = conditions.Where(x => x.Id == pair.Key).FirstOrDefault();

				if (actionsOnTrue && condition.InvokeActionsIfTrue)
				{
					actions = (await context.RuleActionDefinitionRepository.GetAllAssociatedWithCondition(condition.Id, true)).Data;
				}
				if (!actionsOnTrue && condition.InvokeActionsIfFalse)
				{
					actions = (await context.RuleActionDefinitionRepository.GetAllAssociatedWithCondition(condition.Id, false)).Data;
				}
				if (actions.Count > 0)
				{
					List<Guid> cIRelationIds = await context.CIRelationRepository.GetAllIdsAsync(pair.Value);
					if (cIRelationIds.Count > 0)
					{
						await Invoke(cIRelationIds, actions, context, r.Id);
					}
				}
			}
		}
		/// <summary>
		/// Runs the configuration item tree for one branch. Ids come from
		/// ConfigurationItemRepository and are read without sorting.
		/// </summary>
		private async Task InvokeCIActions(DAOContext context, RuleDefinition r, List<RuleConditionDefinition> conditions, bool actionsOnTrue)
		{
			foreach (KeyValuePair<Guid, IQueryable<ConfigurationItemEF>> pair in await this.BuildCIConditionListQuery(context, r, actionsOnTrue))
			{
				List<RuleActionDefinition> actions = new List<RuleActionDefinition>();
				RuleConditionDefinition condition = conditions.Where(x => x.Id == pair.Key).FirstOrDefault();

				if (actionsOnTrue && condition.InvokeActionsIfTrue)
				{
					actions = (await context.RuleActionDefinitionRepository.GetAllAssociatedWithCondition(condition.Id, true)).Data;
				}
				if (!actionsOnTrue && condition.InvokeActionsIfFalse)
				{
					actions = (await context.RuleActionDefinitionRepository.GetAllAssociatedWithCondition(condition.Id, false)).Data;
				}
				if (actions.Count > 0)
				{
					List<Guid> cIRelationIds = await context.ConfigurationItemRepository.GetAllIdsAsync(pair.Value);
					if (cIRelationIds.Count > 0)
					{
						await Invoke(cIRelationIds, actions, context, r.Id);
					}
				}
			}
		}

		/// <summary>
		/// Starts from documents whose RemovedDate is null, with AttributeValues eager-loaded, so
		/// removed documents never become subjects.
		/// </summary>
		private async Task<Dictionary<Guid, IQueryable<DocumentEF>>> BuildDocumentConditionListQuery(DAOContext context, RuleDefinition r, bool actionsOnTrue)
		{
			Dictionary<Guid, IQueryable<DocumentEF>> result = new Dictionary<Guid, IQueryable<DocumentEF>>();
			List<RuleConditionDefinition> orderedConditions = (await context.RuleConditionDefinitionRepository.GetAllAssociatedWithRule(r.Id, new DataQuery())).Data.ToList();
			RuleConditionDefinition startingContoionDefinition = orderedConditions.Where(c => c.Id == r.StartingConditionId).FirstOrDefault() ?? orderedConditions.First();

			IQueryable<DocumentEF> documentDataQuery = context.DocumentRepository.EFContext.Where(x => x.RemovedDate == null).Include(x => x.AttributeValues);

			result.Add(startingContoionDefinition.Id, documentDataQuery);

			this.BuidlDocumentConditionQuery(context, result, orderedConditions, startingContoionDefinition.Id, actionsOnTrue);
			return result;
		}

		/// <summary>
		/// Document version of the walk, with the same removal rule as the CI relation builder.
		/// </summary>
		private void BuidlDocumentConditionQuery(DAOContext context, Dictionary<Guid, IQueryable<DocumentEF>> result, List<RuleConditionDefinition> orderedConditions, Guid conditionId, bool actionsOnTrue)
		{
			RuleConditionDefinition conditionDefinition = orderedConditions.Where(x => x.Id == conditionId).FirstOrDefault();

			ISubjectCondition condition = new SubjectConditionFactory().Create(new List<BaseModel>() { new Document() }, conditionDefinition, context, userService);
			if (conditionDefinition.ContinueWithCheckIfTrue != null)
			{
				Guid newConditionId = conditionDefinition.ContinueWithCheckIfTrue.Value;
				result.Add(newConditionId, ((DocumentCondition)condition).GetDataQueryOnTrue(result[conditionDefinition.Id]));
				this.BuidlDocumentConditionQuery(context, result, orderedConditions, newConditionId, actionsOnTrue);
			}
			if (conditionDefinition.ContinueWithCheckIfFalse != null)
			{
				Guid newConditionId = conditionDefinition.ContinueWithCheckIfFalse.Value;
				result.Add(newConditionId, ((DocumentCondition)condition).GetDataQueryOnFalse(result[conditionId]));
				this.BuidlDocumentConditionQuery(context, result, orderedConditions, newConditionId, actionsOnTrue);
			}
			if ((conditionDefinition.ContinueWithCheckIfTrue != null || conditionDefinition.ContinueWithCheckIfFalse != null) && !(actionsOnTrue ? conditionDefinition.InvokeActionsIfTrue : conditionDefinition.InvokeActionsIfFalse))
			{
				result.Remove(conditionDefinition.Id);
			}
			if (actionsOnTrue && conditionDefinition.InvokeActionsIfTrue)
			{
				result[conditionDefinition.Id] = ((DocumentCondition)condition).GetDataQueryOnTrue(result[conditionId]);
			}
			if (!actionsOnTrue && conditionDefinition.InvokeActionsIfFalse)
			{
				result[conditionDefinition.Id] = ((DocumentCondition)condition).GetDataQueryOnFalse(result[conditionId]);
			}
		}
		/// <summary>
		/// Same seeding as the issue map, over assets.
		/// </summary>
		private async Task<Dictionary<Guid, IQueryable<AssetEF>>> BuildAssetConditionListQuery(DAOContext context, RuleDefinition r, bool actionsOnTrue)
		{
			Dictionary<Guid, IQueryable<AssetEF>> result = new Dictionary<Guid, IQueryable<AssetEF>>();
			List<RuleConditionDefinition> orderedConditions = (await context.RuleConditionDefinitionRepository.GetAllAssociatedWithRule(r.Id, new DataQuery())).Data.ToList();
			RuleConditionDefinition startingContoionDefinition = orderedConditions.Where(c => c.Id == r.StartingConditionId).FirstOrDefault() ?? orderedConditions.First();

			IQueryable<AssetEF> assetDataQuery = context.AssetRepository.EFContext;

			result.Add(startingContoionDefinition.Id, assetDataQuery);

			this.BuidlAssetConditionQuery(context, result, orderedConditions, startingContoionDefinition.Id, actionsOnTrue);
			return result;
		}

		/// <summary>
		/// Asset version of the walk, with the same removal rule as the CI relation builder.
		/// </summary>
		private void BuidlAssetConditionQuery(DAOContext context, Dictionary<Guid, IQueryable<AssetEF>> result, List<RuleConditionDefinition> orderedConditions, Guid conditionId, bool actionsOnTrue)
		{
			RuleConditionDefinition conditionDefinition = orderedConditions.Where(x => x.Id == conditionId).FirstOrDefault();

			ISubjectCondition condition = new SubjectConditionFactory().Create(new List<BaseModel> { new Asset() }, conditionDefinition, context, userService);
			if (conditionDefinition.ContinueWithCheckIfTrue != null)
			{
				Guid newConditionId = conditionDefinition.ContinueWithCheckIfTrue.Value;
				result.Add(newConditionId, ((AssetCondition)condition).GetDataQueryOnTrue(result[conditionDefinition.Id]));
				this.BuidlAssetConditionQuery(context, result, orderedConditions, newConditionId, actionsOnTrue);
			}
			if (conditionDefinition.ContinueWithCheckIfFalse != null)
			{
				Guid newConditionId = conditionDefinition.ContinueWithCheckIfFalse.Value;
				result.Add(newConditionId, ((AssetCondition)condition).GetDataQueryOnFalse(result[conditionId]));
				this.BuidlAssetConditionQuery(context, result, orderedConditions, newConditionId, actionsOnTrue);
			}
			if ((conditionDefinition.ContinueWithCheckIfTrue != null || conditionDefinition.ContinueWithCheckIfFalse != null) && !(actionsOnTrue ? conditionDefinition.InvokeActionsIfTrue : conditionDefinition.InvokeActionsIfFalse))
			{
				result.Remove(conditionDefinition.Id);
			}
			if (actionsOnTrue && conditionDefinition.InvokeActionsIfTrue)
			{
				result[conditionDefinition.Id] = ((AssetCondition)condition).GetDataQueryOnTrue(result[conditionId]);
			}
			if (!actionsOnTrue && conditionDefinition.InvokeActionsIfFalse)
			{
				result[conditionDefinition.Id] = ((AssetCondition)condition).GetDataQueryOnFalse(result[conditionId]);
			}
		}
		/// <summary>
		/// Runs the asset tree for one branch. Asset ids are read without sorting and passed to
		/// Invoke when any match.
		/// </summary>
		private async Task InvokeAssetActions(DAOContext context, RuleDefinition r, List<RuleConditionDefinition> conditions, bool actionsOnTrue)
		{
			foreach (KeyValuePair<Guid, IQueryable<AssetEF>> pair in await this.BuildAssetConditionListQuery(context, r, actionsOnTrue))
			{
				List<RuleActionDefinition> actions = new List<RuleActionDefinition>();
				RuleConditionDefinition condition = conditions.Where(x => x.Id == pair.Key).FirstOrDefault();

				if (actionsOnTrue && condition.InvokeActionsIfTrue)
				{
					actions = (await context.RuleActionDefinitionRepository.GetAllAssociatedWithCondition(condition.Id, true)).Data;
				}
				if (!actionsOnTrue && condition.InvokeActionsIfFalse)
				{
					actions = (await context.RuleActionDefinitionRepository.GetAllAssociatedWithCondition(condition.Id, false)).Data;
				}
				if (actions.Count > 0)
				{
					List<Guid> subjectIds = await context.AssetRepository.GetAllIdsAsync(pair.Value);
					if (subjectIds.Count > 0)
					{
						await Invoke(subjectIds, actions, context, r.Id);
					}
				}
			}
		}

		/// <summary>
		/// Runs the document tree for one branch. Only documents in the base query, and so not
		/// removed, can match.
		/// </summary>
		private async Task InvokeDocumentActions(DAOContext context, RuleDefinition r, List<RuleConditionDefinition> conditions, bool actionsOnTrue)
		{
			foreach (KeyValuePair<Guid, IQueryable<DocumentEF>> pair in await this.BuildDocumentConditionListQuery(context, r, actionsOnTrue))
			{
				List<RuleActionDefinition> actions = new List<RuleActionDefinition>();
				RuleConditionDefinition condition = conditions.Where(x => x.Id == pair.Key).FirstOrDefault();

				if (actionsOnTrue && condition.InvokeActionsIfTrue)
				{
					actions = (await context.RuleActionDefinitionRepository.GetAllAssociatedWithCondition(condition.Id, true)).Data;
				}
				if (!actionsOnTrue && condition.InvokeActionsIfFalse)
				{
					actions = (await context.RuleActionDefinitionRepository.GetAllAssociatedWithCondition(condition.Id, false)).Data;
				}
				if (actions.Count > 0)
				{
					List<Guid> documentIds = await context.DocumentRepository.GetAllIdsAsync(pair.Value);
					if (documentIds.Count > 0)
					{
						await Invoke(documentIds, actions, context, r.Id);
					}
				}
			}
		}

		/// <summary>
		/// Builds the agent set for None-module rules: agents whose AgentType has the Android
		/// system code, narrowed by every condition the factory turns into an AgentCondition. These
		/// conditions are applied one after another as an AND. Other conditions are ignored and
		/// branch links are not followed; with no conditions, all Android agents are returned.
		/// </summary>
		private IQueryable<AgentEF> BuildAgentDataFilter(List<RuleConditionDefinition> conditionList, DAOContext context)
		{
			IQueryable<AgentEF> q = context.AgentRepository.EFContext;
			q = q.Where(x=>x.AgentType.SystemCode == SystemTypeCode.AgentTypeAndroid);
			foreach (RuleConditionDefinition condition in conditionList)
			{
				ISubjectCondition m = new SubjectConditionFactory().Create(new List<BaseModel>() { new Agent() }, condition, context, userService);
				if (m is AgentCondition)
				{
					q = ((AgentCondition)m).GetDataQuery(q);
				}
			}
			return q;
		}

		/// <summary>
		/// Maps one action definition to an IRuleAction for a given subject, deserializing its JSON
		/// Parameters into the type that action expects. A code with no case returns null. Many
		/// actions receive a new SystemCallingUserService, while others get the shared userService.
		/// </summary>
		private IRuleAction GetRuleAction(Guid subjectId, RuleActionDefinition a, DAOContext context, Guid ruleId)
		{
			IRuleAction action = null;
			switch (a.ActionCode)
			{
				case (int)RuleActionTypeEnum.SendEmail:
					// Reached from Invoke for SendEmail only when the definition is ungrouped and
					// there are no subjects. It sets AutoSubmitted but leaves IssueIds as
					// deserialized.
					SendEmailActionParams parametersX = JsonConvert.DeserializeObject<SendEmailActionParams>(a.Parameters);
					parametersX.AutoSubmitted = true;
					action = new SendEmailAction(subjectId, parametersX, context, a.Id, ruleId, logger, serviceProvider);
					break;
				case (int)RuleActionTypeEnum.SendSMS:
					action = new SendSMSAction(subjectId, JsonConvert.DeserializeObject<SendSMSActionParams>(a.Parameters), context);
					break;
				case (int)RuleActionTypeEnum.SendPortalMessage:
					action = new SendPortalMessageAction(subjectId, JsonConvert.DeserializeObject<SendPortalMessageActionParams>(a.Parameters), context);
					break;
				case (int)RuleActionTypeEnum.SetTicketStatus:
					action = new SetIssueStatusAction(subjectId, JsonConvert.DeserializeObject<SetIssueStatusActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, ruleId, a.Id);
					break;
				case (int)RuleActionTypeEnum.SetTicketPriority:
					action = new SetIssuePriorityAction(subjectId, JsonConvert.DeserializeObject<SetIssuePriorityActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, ruleId, a.Id);
					break;
				case (int)RuleActionTypeEnum.AddTagsToTicket:
					action = new AddTagsToIssueAction(subjectId, JsonConvert.DeserializeObject<AddTagsToIssueActionParams>(a.Parameters), context, userService, logger, mapper, ruleId, a.Id);
					break;
				case (int)RuleActionTypeEnum.SetTicketUrgency:
					action = new SetIssueUrgencyAction(subjectId, JsonConvert.DeserializeObject<SetIssueUrgencyActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, ruleId, a.Id);
					break;
				case (int)RuleActionTypeEnum.SetTicketImpact:
					action = new SetIssueImpactAction(subjectId, JsonConvert.DeserializeObject<IssueImpactActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, ruleId, a.Id);
					break;
				case (int)RuleActionTypeEnum.AssignPersonsToTicket:
					action = new AssignPersonListToIssueAction(subjectId, JsonConvert.DeserializeObject<AssignPersonListToIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, true, ruleId, a.Id);
					break;
				case (int)RuleActionTypeEnum.RemoveAssigneePersonsFromTicket:
					action = new RemoveAssigneePersonsFromIssueAction(subjectId, JsonConvert.DeserializeObject<RemoveAssigneePersonsFromIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider);
					break;
				case (int)RuleActionTypeEnum.AssignAssigneeGroupToTicket:
					action = new AssignAssigneeGroupToIssueAction(subjectId, JsonConvert.DeserializeObject<AssignAssigneeGroupToIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, true, ruleId, a.Id);
					break;
				case (int)RuleActionTypeEnum.AssignAssigneeGroupAndPersonToTicket:
					action = new AssignAssigneeGroupAndPersonToIssueAction(subjectId, JsonConvert.DeserializeObject<AssignAssigneeGroupAndPersonToIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, true, ruleId, a.Id);
					break;
				case (int)RuleActionTypeEnum.AssignOrganizationsToTicket:
					action = new AssignOrganizationListToIssueAction(subjectId, JsonConvert.DeserializeObject<AssignOrganizationListToIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, ruleId, a.Id);
					break;
				case (int)RuleActionTypeEnum.AddCommentToTicket:
					action = new AddCommentToIssueAction(subjectId, JsonConvert.DeserializeObject<AddCommentToIssueActionParams>(a.Parameters), context, serviceProvider, ruleId, a.Id);
					break;
				case (int)RuleActionTypeEnum.AddTicket:
					action = new AddIssueAction(subjectId, JsonConvert.DeserializeObject<AddIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, a.Id, ruleId);
					break;
				case (int)RuleActionTypeEnum.CloseTicket:
					action = new CloseIssueAction(subjectId, JsonConvert.DeserializeObject<CloseIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, ruleId, a.Id);
					break;
				case (int)RuleActionTypeEnum.CloseAllTicketSubIssues:
					action = new CloseAllIssueSubIssuesAction(subjectId, JsonConvert.DeserializeObject<CloseAllIssueSubIssuesActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider);
					break;
				case (int)RuleActionTypeEnum.ResumeTicket:
					action = new ResumeIssueAction(subjectId, JsonConvert.DeserializeObject<ResumeIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, ruleId, a.Id);
					break;
				case (int)RuleActionTypeEnum.SetTicketCategory:
					action = new SetIssueCategoryAction(subjectId, JsonConvert.DeserializeObject<SetIssueCategoryActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, ruleId, a.Id);
					break;
				case (int)RuleActionTypeEnum.SetAssetState:
					action = new SetAssetStateAction(subjectId, JsonConvert.DeserializeObject<SetAssetStateActionParams>(a.Parameters), context, userService);
					break;
				case (int)RuleActionTypeEnum.ConfirmTicket:
					action = new ConfirmIssueAction(subjectId, JsonConvert.DeserializeObject<ConfirmIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider);
					break;
				case (int)RuleActionTypeEnum.CreateCIRelation:
					action = new CreateCIRelationAction(subjectId, JsonConvert.DeserializeObject<CIRelationActionParams>(a.Parameters), context, serviceProvider);
					break;
				case (int)RuleActionTypeEnum.AssignAssetsToTicket:
					action = new AssignAssetsToIssueAction(subjectId, JsonConvert.DeserializeObject<AssignAssetsToIssueActionParams>(a.Parameters), context);
					break;
				case (int)RuleActionTypeEnum.AssignCIsToTicket:
					action = new AssignConfigurationItemsToIssueAction(subjectId, JsonConvert.DeserializeObject<AssignConfigurationItemsToIssueActionParams>(a.Parameters), context);
					break;
				case (int)RuleActionTypeEnum.TicketHttpRequest:
					// Resolved each time this case is built, with GetService, which gives null
					// when the type is not registered.
					var httpClientFactory = serviceProvider.GetService<System.Net.Http.IHttpClientFactory>();
					IServer server = serviceProvider.GetService<IServer>();
					action = new IssueHttpRequestAction(subjectId, JsonConvert.DeserializeObject<IssueHttpRequestActionParams>(a.Parameters), context, a.Id, ruleId, httpClientFactory, logger, server, serviceProvider);
					break;
				case (int)RuleActionTypeEnum.AssignTasksToTicket:
					action = new AssignTasksToIssueAction(subjectId, JsonConvert.DeserializeObject<AssignTasksToIssueActionParams>(a.Parameters), context);
					break;
				case (int)RuleActionTypeEnum.SendAssetEmail:
					// The id list is null here. Combined lists come only from the email branches
					// of Invoke, which send these codes here only when no branch there continued.
					action = new SendEmailAssetAction(subjectId, JsonConvert.DeserializeObject<SendEmailAssetActionParams>(a.Parameters), context, logger, serviceProvider,null);
					break;
				case (int)RuleActionTypeEnum.SendCIRelationEmail:
					action = new SendEmailCIRelationAction(subjectId, JsonConvert.DeserializeObject<SendEmailCIRelationActionParams>(a.Parameters), context, null);
					break;
				case (int)RuleActionTypeEnum.SendEmailCI:
					action = new SendEmailCIAction(subjectId, JsonConvert.DeserializeObject<SendEmailCIActionParams>(a.Parameters), context, null);
					break;
				case (int)RuleActionTypeEnum.SendDocumentEmail:
					action = new SendDocumentEmailAction(subjectId, JsonConvert.DeserializeObject<SendDocumentEmailActionParams>(a.Parameters), context,null);
					break;
				case (int)RuleActionTypeEnum.SendDocumentSMS:
					action = new SendDocumentSMSAction(subjectId, JsonConvert.DeserializeObject<SendDocumentSMSActionParams>(a.Parameters), context);
					break;
				case (int)RuleActionTypeEnum.SetDocumentColor:
					action = new SetDocumentColorAction(subjectId, JsonConvert.DeserializeObject<SetDocumentColorActionParams>(a.Parameters), context, userService,serviceProvider);
					break;
				case (int)RuleActionTypeEnum.GenerateTicketProtocol:
					action = new GenerateIssueProtocolAction(subjectId, JsonConvert.DeserializeObject<GenerateIssueProtocolActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
					break;
				case (int)RuleActionTypeEnum.AssignObserversToTicket:
					// Observers reuse the person-list action class; what gets assigned depends on
					// the deserialized parameters.
					action = new AssignPersonListToIssueAction(subjectId, JsonConvert.DeserializeObject<AssignPersonListToIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, true, ruleId, a.Id);
					break;
				case (int)RuleActionTypeEnum.RemoveObserversFromTicket:
					action = new RemoveObserversFromIssueAction(subjectId, JsonConvert.DeserializeObject<RemoveObserversFromIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider);
					break;
				case (int)RuleActionTypeEnum.CopyReporterAttributesToTicket:
					action = new CopyReporterAttributesToIssueAction(subjectId, JsonConvert.DeserializeObject<CopyReporterAttributesToIssueActionParams>(a.Parameters), context);
					break;
				case (int)RuleActionTypeEnum.SetTicketMailboxConfiguration:
					action = new SetIssueMailboxConfigurationAction(subjectId, JsonConvert.DeserializeObject<SetIssueMailboxConfigurationActionParams>(a.Parameters), context, userService, ruleId, a.Id);
					break;
				case (int)RuleActionTypeEnum.AddUserToDomain:
					action = new AddUserToDomainAction(subjectId, JsonConvert.DeserializeObject<AddUserToDomainActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
					break;
				case (int)RuleActionTypeEnum.AddUserToDomainGroup:
					action = new AddUserToDomainGroupAction(subjectId, JsonConvert.DeserializeObject<AddUserToDomainGroupActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
					break;
				case (int)RuleActionTypeEnum.AddUserToDomainGroupBasedOnCIRelation:
					action = new AddUserToDomainGroupBasedOnCIRelationAction(subjectId, JsonConvert.DeserializeObject<AddUserToDomainGroupBasedOnCIRelationActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
					break;
				case (int)RuleActionTypeEnum.AddPersonAbsenceBasedOnIssue:
					action = new AddPersonAbsenceBasedOnIssueAction(subjectId, JsonConvert.DeserializeObject<AddPersonAbsenceBasedOnIssueActionParams>(a.Parameters), context, new SystemCallingUserService());
					break;
				case (int)RuleActionTypeEnum.RemoveUserFromDomainGroup:
					action = new Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.RemoveUserFromDomainGroupAction(subjectId, JsonConvert.DeserializeObject<Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.RemoveUserFromDomainGroupActionParams>(a.Parameters), context, logger);
					break;
				case (int)RuleActionTypeEnum.RemoveUserFromDomainGroupBasedOnCIRelation:
					action = new RemoveUserFromDomainGroupBasedOnCIRelationAction(subjectId, JsonConvert.DeserializeObject<RemoveUserFromDomainGroupBasedOnCIRelationActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
					break;
				case (int)RuleActionTypeEnum.GrantMailboxPermissionsForUser:
					action = new GrantMailboxPermissionsForUserAction(subjectId, JsonConvert.DeserializeObject<GrantMailboxPermissionsForUserActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
					break;
				case (int)RuleActionTypeEnum.AssignObserverGroupToTicket:
					action = new AssignObserverGroupToIssueAction(subjectId, JsonConvert.DeserializeObject<AssignObserverGroupToIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider);
					break;
				case (int)RuleActionTypeEnum.RemoveObserverGroupFromTicket:
					action = new RemoveObserverGroupFromIssueAction(subjectId, JsonConvert.DeserializeObject<RemoveObserverGroupFromIssueActionParams>(a.Parameters), context, userService, ruleId, a.Id);
					break;
				case (int)RuleActionTypeEnum.SetTicketType:
					action = new SetIssueTypeAction(subjectId, JsonConvert.DeserializeObject<SetIssueTypeActionParams>(a.Parameters), context, userService, ruleId, a.Id);
					break;
				case (int)RuleActionTypeEnum.UpdateTicketSubject:
					action = new UpdateIssueSubjectAction(subjectId, JsonConvert.DeserializeObject<UpdateIssueSubjectActionParams>(a.Parameters), context, userService, ruleId, a.Id);
					break;
				case (int)RuleActionTypeEnum.UpdateTicketDescription:
					action = new UpdateIssueDescriptionAction(subjectId, JsonConvert.DeserializeObject<UpdateIssueDescriptionActionParams>(a.Parameters), context, userService, ruleId, a.Id);
					break;
				case (int)RuleActionTypeEnum.AddTicketApproval:
					action = new AddIssueApprovalAction(subjectId, JsonConvert.DeserializeObject<AddIssueApprovalActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, ruleId, a.Id);
					break;
				case (int)RuleActionTypeEnum.RemoveCIRelation:
					action = new RemoveCIRelationAction(subjectId, JsonConvert.DeserializeObject<RemoveCIRelationActionParams>(a.Parameters), context, serviceProvider);
					break;
				case (int)RuleActionTypeEnum.UpdateCIRelation:
					action = new UpdateCIRelationAction(subjectId, JsonConvert.DeserializeObject<CIRelationActionParams>(a.Parameters), context, serviceProvider);
					break;
				case (int)RuleActionTypeEnum.ImportPersonAbsences:
					// Built without a subject id, like the other import and synchronization
					// actions here that take only parameters and context, so the subject passed in
					// has no effect on them.
					action = new ImportPersonAbsencesAction(JsonConvert.DeserializeObject<ImportPersonAbsencesActionParams>(a.Parameters), context, logger);
					break;
				case (int)RuleActionTypeEnum.SetAssetOrganizationalStructure:
					action = new SetAssetOrganizationalStructureAction(subjectId, JsonConvert.DeserializeObject<SetAssetOrganizationalStructureActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider);
					break;
				case (int)RuleActionTypeEnum.SetAssetLocationStructure:
					action = new SetAssetLocationStructureAction(subjectId, JsonConvert.DeserializeObject<SetAssetLocationStructureActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider);
					break;
				case (int)RuleActionTypeEnum.RemoveAssetOrganizationalStructure:
					// The removal actions for asset structures take no parameters, only the
					// subject and services.
					action = new RemoveAssetOrganizationalStructureAction(subjectId, context, new SystemCallingUserService(), serviceProvider);
					break;
				case (int)RuleActionTypeEnum.RemoveAssetLocationStructure:
					action = new RemoveAssetLocationStructureAction(subjectId, context, new SystemCallingUserService(), serviceProvider);
					break;
				case (int)RuleActionTypeEnum.SetAssetDictionaryAttributeValue:
					action = new SetAssetDictionaryAttributeValueAction(subjectId, JsonConvert.DeserializeObject<SetAssetDictionaryAttributeValueActionParams>(a.Parameters), context);
					break;
				case (int)RuleActionTypeEnum.AssignAssetUser:
					action = new AssignUsedByToAssetAction(subjectId, JsonConvert.DeserializeObject<AssignUsedByToAssetActionParams>(a.Parameters), context, serviceProvider);
					break;
				case (int)RuleActionTypeEnum.AssignAssetManager:
					action = new AssignManagedByToAssetAction(subjectId, JsonConvert.DeserializeObject<AssignManagedByToAssetActionParams>(a.Parameters), context, serviceProvider);
					break;
				case (int)RuleActionTypeEnum.AssignAssetUserAndManager:
					action = new AssignUsedByAndManagedByToAssetAction(subjectId, JsonConvert.DeserializeObject<AssignUsedByAndManagedByToAssetActionParams>(a.Parameters), context, serviceProvider);
					break;
				case (int)RuleActionTypeEnum.SetTicketCommunicationChannel:
					action = new SetIssueCommunicationChannelAction(subjectId, JsonConvert.DeserializeObject<SetIssueCommunicationChannelActionParams>(a.Parameters), context, userService, ruleId, a.Id);
					break;
				case (int)RuleActionTypeEnum.DellWarrantyEndDateUpdate:
					action = new DellWarrantyEndDateUpdateAction(JsonConvert.DeserializeObject<DellWarrantyEndDateUpdateActionParams>(a.Parameters), context);
					break;
				case (int)RuleActionTypeEnum.EZDUsersSynchronizationAction:
					action = new EZDUsersSynchronizationAction(JsonConvert.DeserializeObject<EZDUsersSynchronizationActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
					break;
				case (int)RuleActionTypeEnum.AddTicketAuthorToMailFilter:
					action = new AddIssueAuthorToMailFilterAction(subjectId, JsonConvert.DeserializeObject<AddIssueAuthorToMailFilterActionParams>(a.Parameters), context, logger);
					break;
				case (int)RuleActionTypeEnum.AddPersonAccessPermissionListToTicket:
					action = new AddPersonAccessPermissionListToIssueAction(subjectId, JsonConvert.DeserializeObject<AddPersonAccessPermissionListToIssueActionParams>(a.Parameters), context);
					break;
				case (int)RuleActionTypeEnum.AddAccessPermissionListToTicketBasedOnPermissionGroup:
					action = new AddAccessPermissionListToIssueBasedOnPermissionGroupAction(subjectId, JsonConvert.DeserializeObject<AddAccessPermissionListToIssueBasedOnPermissionGroupParams>(a.Parameters), context);
					break;
				case (int)RuleActionTypeEnum.SynchronizeWithDomain:
					action = new SynchronizeWithDomainAction(subjectId, JsonConvert.DeserializeObject<SynchronizeWithDomainActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
					break;
				case (int)RuleActionTypeEnum.MDMakeBackup:
					MakeBackupParams p = JsonConvert.DeserializeObject<MakeBackupParams>(a.Parameters);
					// The backup parameters are re-serialized into a mobile device task of type
					// Backup, so the generic mobile task action carries them as a JSON string.
					action = new MobileAgentTaskAction(subjectId, new MobileDeviceTaskActionParams() { 
						Parameters = JsonConvert.SerializeObject(p),
						TaskType = (int)Pelbefen.Shared.AgentsInventory.MobileDeviceTaskType.Backup
					}, context);
					break;
				case (int)RuleActionTypeEnum.SetAssetBitAttributeValue:
					action = new SetAssetBitAttributeValueAction(subjectId, JsonConvert.DeserializeObject<SetAssetBitAttributeValueActionParams>(a.Parameters), context);
					break;
				case (int)RuleActionTypeEnum.ELRENOSendSecurityIncidentRegister:
					action = new ELRENOSendSecurityIncidentRegisterAction(JsonConvert.DeserializeObject<ELRENOSendSecurityIncidentRegisterActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
					break;
				case (int)RuleActionTypeEnum.ELRENOSendEnovaReport:
					action = new ELRENOSendEnovaReportAction(JsonConvert.DeserializeObject<ELRENOSendEnovaReportActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
					break;
				case (int)RuleActionTypeEnum.MiveLinImportUsersFromExternalDb:
					action = new MiveLinOracleUserSynchronizationAction(JsonConvert.DeserializeObject<MiveLinOracleUserSynchronizationActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
					break;
				case (int)RuleActionTypeEnum.ImportUsersFromDeveloperSystem:
					action = new ImportUsersFromDeveloperSystemAction(JsonConvert.DeserializeObject<ImportUsersFromDeveloperSystemActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
					break;
				case (int)RuleActionTypeEnum.EdenUsersSynchronization:
					action = new EdenUsersSynchronizationAction(JsonConvert.DeserializeObject<EdenUsersSynchronizationActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
					break;
				case (int)RuleActionTypeEnum.TryAssignWorkflowToTicket:
					// Takes no parameters, only the subject id and services.
					action = new TryAssignWorkflowToIssueAction(subjectId,context, serviceProvider);
					break;
				case (int)RuleActionTypeEnum.DispatchTicketToSubTicketsByConfigurationItems:
					action = new DispatchTicketToSubTicketsByConfigurationItemsAction(subjectId, context, new SystemCallingUserService(), serviceProvider, a.Id, ruleId);
					break;
				case (int)RuleActionTypeEnum.SetIssueDictionaryAttributeValue:
					action = new SetIssueDictionaryAttributeValueAction(subjectId, JsonConvert.DeserializeObject<SetIssueDictionaryAttributeValueActionParams>(a.Parameters), context);
					break;
				case (int)RuleActionTypeEnum.SetIssueRelatedAssetsState:
					action = new SetIssueRelatedAssetsStateAction(subjectId, JsonConvert.DeserializeObject<SetIssueRelatedAssetsStateActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider);
					break;
				case (int)RuleActionTypeEnum.LiquidateAsset:
					action = new LiquidateAssetAction(subjectId, JsonConvert.DeserializeObject<LiquidateAssetActionParams>(a.Parameters), context, serviceProvider);
					break;
				case (int)RuleActionTypeEnum.ArchiveAsset:
					action = new ArchiveAssetAction(subjectId, JsonConvert.DeserializeObject<ArchiveAssetActionParams>(a.Parameters), context, serviceProvider);
					break;
				case (int)RuleActionTypeEnum.AssignPersonToAssetsBasedOnIssue:
					action = new AssignPersonToAssetsBasedOnIssueAction(subjectId, JsonConvert.DeserializeObject<AssignPersonToAssetsBasedOnIssueActionParams>(a.Parameters), context, serviceProvider, userService, a.Id, ruleId);
					break;
				case (int)RuleActionTypeEnum.ReturnAssetsFromPersonBasedOnIssue:
					action = new ReturnAssetsFromPersonBasedOnIssueAction(subjectId, JsonConvert.DeserializeObject<ReturnAssetsFromPersonBasedOnIssueActionParams>(a.Parameters), context, serviceProvider, userService, a.Id, ruleId);
					break;
				case (int)RuleActionTypeEnum.GitLabGetProjects:
					action = new GitLabGetProjectsAction(subjectId, JsonConvert.DeserializeObject<GitLabGetProjectsActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
					break;
				case (int)RuleActionTypeEnum.ALNEBEXOracleAssetDataSynchronization:
					action = new ALNEBEXOracleAssetDataSynchronizationAction(JsonConvert.DeserializeObject<ALNEBEXOracleAssetDataSynchronizationActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
					break;
				case (int)RuleActionTypeEnum.SynchronizeUsersWithGoogleWorkspace:
					action = new SynchronizeUsersWithGoogleWorkspaceAction(JsonConvert.DeserializeObject<SynchronizeUsersWithGoogleWorkspaceActionParams>(a.Parameters), context, a.Id, ruleId, logger);
					break;
				case (int)RuleActionTypeEnum.SynchronizeUsersWithMicrosoftGraph:
					action = new SynchronizeUsersWithMicrosoftGraphAction(JsonConvert.DeserializeObject<SynchronizeUsersWithMicrosoftGraphActionParams>(a.Parameters), context, a.Id, ruleId, logger);
					break;
				case (int)RuleActionTypeEnum.SendKnowledgeBasePostEmail:
					action = new SendKnowledgeBasePostEmailAction(subjectId, JsonConvert.DeserializeObject<SendKnowledgebasePostEmailParams>(a.Parameters), context, null);
					break;
				case (int)RuleActionTypeEnum.PublishKbPost:
					action = new PublishKnowledgeBasePostArticleAction(subjectId, userService, serviceProvider, context);
					break;
				case (int)RuleActionTypeEnum.ArchiveKbPost:
					action = new ArchiveKnowledgeBasePostArticleAction(subjectId, userService, serviceProvider, context);
					break;
				case (int)RuleActionTypeEnum.RemoveKnowledgeBasePostArticle:
					action = new RemoveKnowledgeBasePostArticleAction(subjectId, userService, serviceProvider, context);
					break;
				case (int)RuleActionTypeEnum.SetKnowledgeBasePostArticleStatus:
					action = new SetKnowledgeBasePostArticleStatusAction(subjectId, userService, serviceProvider, JsonConvert.DeserializeObject<SetKnowledgeBasePostArticleStatusParams>(a.Parameters), context);
					break;
				case (int)RuleActionTypeEnum.SetIssueRelatedKnowledgeBasePostStatus:
					action = new SetIssueRelatedKnowledgeBasePostStatusAction(subjectId, JsonConvert.DeserializeObject<SetIssueRelatedKnowledgeBasePostStatusActionParams>(a.Parameters), context, userService, serviceProvider);
					break;
				case (int)RuleActionTypeEnum.JiraSynchronizeData:
					action = new JiraSynchronizeDataAction(subjectId, JsonConvert.DeserializeObject<JiraSynchronizeDataParams>(a.Parameters), context, userService, serviceProvider, a.Id, ruleId);
					break;
				case (int)RuleActionTypeEnum.VeltatiaSetIssueLocation:
					action = new VeltatiaSetIssueLocationAction(subjectId, context, userService, serviceProvider);
					break;
				case (int)RuleActionTypeEnum.VeltatiaSetIssueInventoryNumber:
					action = new VeltatiaSetIssueInventoryNumberAction(subjectId, context, userService, serviceProvider);
					break;
				case (int)RuleActionTypeEnum.SetDocumentStatus:
					action = new SetDocumentStatusAction(subjectId, JsonConvert.DeserializeObject<SetDocumentStatusActionParams>(a.Parameters), context, serviceProvider, userService);
					break;
				case (int)RuleActionTypeEnum.AddWorflowStageActionToIssue:
					action = new AddWorflowStageActionToIssueAction(subjectId, JsonConvert.DeserializeObject<AddWorflowStageActionToIssueActionParams>(a.Parameters), context, serviceProvider);
					break;
				case (int)RuleActionTypeEnum.AISetIssueCategory:
					action = new AISetIssueCategoryAction(subjectId, JsonConvert.DeserializeObject<AISetIssueCategoryActionParams>(a.Parameters), a.Id, ruleId, null, context, serviceProvider, userService);
					break;
				case (int)RuleActionTypeEnum.AISetIssueSubject:
					action = new AISetIssueSubjectAction(subjectId, JsonConvert.DeserializeObject<AISetIssueSubjectActionParams>(a.Parameters), a.Id, ruleId, null, context, serviceProvider, userService);
					break;
				case (int)RuleActionTypeEnum.GenerateIssueRelatedPersonProtocol:
					action = new GenerateIssueRelatedPersonProtocolAction(subjectId, JsonConvert.DeserializeObject<GenerateIssueRelatedPersonProtocolActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
					break;
				case (int)RuleActionTypeEnum.JiraIssueTransferAttachments:
					action = new JiraIssueTransferAttachmentsAction(subjectId, JsonConvert.DeserializeObject<JiraIssueTransferAttachmentsParams>(a.Parameters), a.Id, ruleId, null, context, serviceProvider, userService);
					break;
				case (int)RuleActionTypeEnum.SetIssueChangeNumber:
					action = new SetIssueChangeNumberAction(subjectId, JsonConvert.DeserializeObject<SetIssueChangeNumberActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
					break;
				case (int)RuleActionTypeEnum.SetIssueReporter:
					action = new SetIssueReporterAction(subjectId, JsonConvert.DeserializeObject<SetIssueReporterActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
					break;
				case (int)RuleActionTypeEnum.InheritIssueAttributes:
					action = new InheritIssueAttributesAction(subjectId, JsonConvert.DeserializeObject<InheritIssueAttributesActionParams>(a.Parameters), context, userService, serviceProvider, a.Id, ruleId);
					break;
				case (int)RuleActionTypeEnum.SetIssueReporterOrganization:
					action = new SetIssueReporterOrganizationAction(subjectId, JsonConvert.DeserializeObject<SetIssueReporterOrganizationActionParams>(a.Parameters), context, userService, serviceProvider, a.Id, ruleId);
					break;
				case (int)RuleActionTypeEnum.ArchiveIssue:
					action = new ArchiveIssueAction(subjectId, JsonConvert.DeserializeObject<ArchiveIssueActionParams>(a.Parameters), context, userService, serviceProvider, a.Id, ruleId);
					break;
				case (int)RuleActionTypeEnum.SetAttributesFromIssueContent:
					action = new SetIssueAttributesFromIssueContentAction(subjectId, JsonConvert.DeserializeObject<SetIssueAttributesFromIssueContentActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
					break;
				case (int)RuleActionTypeEnum.UpdateBaseVulnerabilities:
					action = new UpadateBaseVulnerabilitiesAction(JsonConvert.DeserializeObject<UpadateBaseVulnerabilitiesActionParams>(a.Parameters), context, a.Id, ruleId);
					break;
				case (int)RuleActionTypeEnum.EvaluateSoftwareVulnerabilities:
					action = new EvaluateSoftwareVulnerabilitiesAction(JsonConvert.DeserializeObject<EvaluateSoftwareVulnerabilitiesActionParams>(a.Parameters), context, a.Id, ruleId);
					break;
				case (int)RuleActionTypeEnum.PelbefenSynchronizeData:
					action = new PelbefenSynchronizeDataAction(JsonConvert.DeserializeObject<PelbefenSynchronizeDataActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId, null);
					break;
				case (int)RuleActionTypeEnum.GalratorCIRelationSyncFromDb:
					action = new GalratorCIRelationSyncFromDbAction(JsonConvert.DeserializeObject<GalratorCIRelationSyncFromDbParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
					break;
				case (int)RuleActionTypeEnum.BrivolorRun:
					action = new BrivolorRunAction(subjectId, JsonConvert.DeserializeObject<BrivolorRunActionParams>(a.Parameters), context, userService, serviceProvider, a.Id, ruleId);
					break;
				case (int)RuleActionTypeEnum.ObviTecImportUsersFromMSSQL:
					action = new ObviTecDatabaseUserSynchronizationAction(JsonConvert.DeserializeObject<ObviTecDatabaseUserSynchronizationActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
					break;
				case (int)RuleActionTypeEnum.CancelIssue:
					action = new CancelIssueAction(subjectId, JsonConvert.DeserializeObject<CancelIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, ruleId, a.Id);
					break;
				case (int)RuleActionTypeEnum.RestoreIssue:
					action = new RestoreIssueAction(subjectId, JsonConvert.DeserializeObject<RestoreIssueActionParams>(a.Parameters), context, new SystemCallingUserService(), serviceProvider, ruleId, a.Id);
					break;
				case (int)RuleActionTypeEnum.MantisAddIssue:
					action = new AddMantisIssueAction(subjectId, JsonConvert.DeserializeObject<AddMantisIssueActionParams>(a.Parameters), context, serviceProvider, a.Id, ruleId);
					break;
			}

			// Null when no case matched the action code.
			return action;
		}
		/// <summary>
		/// Runs the knowledge base post tree for one branch. Post ids are read without sorting and
		/// passed to Invoke when any match.
		/// </summary>
		private async Task InvokeKnowledgeBaseActions(DAOContext context, RuleDefinition r, List<RuleConditionDefinition> conditions, bool actionsOnTrue)
		{
			foreach (KeyValuePair<Guid, IQueryable<KnowledgeBasePostEF>> pair in await this.BuildKnowledgeBaseConditionListQuery(context, r, actionsOnTrue))
			{
				List<RuleActionDefinition> actions = new List<RuleActionDefinition>();
				RuleConditionDefinition condition = conditions.Where(x => x.Id == pair.Key).FirstOrDefault();

				if (actionsOnTrue && condition.InvokeActionsIfTrue)
				{
					actions = (await context.RuleActionDefinitionRepository.GetAllAssociatedWithCondition(condition.Id, true)).Data;
				}
				if (!actionsOnTrue && condition.InvokeActionsIfFalse)
				{
					actions = (await context.RuleActionDefinitionRepository.GetAllAssociatedWithCondition(condition.Id, false)).Data;
				}
				if (actions.Count > 0)
				{
					List<Guid> knowledgeBaseIds = await context.KnowledgeBasePostRepository.GetAllIdsAsync(pair.Value);
					if (knowledgeBaseIds.Count > 0)
					{
						await Invoke(knowledgeBaseIds, actions, context, r.Id);
					}
				}
			}
		}

		/// <summary>
		/// Same seeding as the issue map, over knowledge base posts.
		/// </summary>
		private async Task<Dictionary<Guid, IQueryable<KnowledgeBasePostEF>>> BuildKnowledgeBaseConditionListQuery(DAOContext context, RuleDefinition r, bool actionsOnTrue)
		{
			Dictionary<Guid, IQueryable<KnowledgeBasePostEF>> result = new Dictionary<Guid, IQueryable<KnowledgeBasePostEF>>();
			List<RuleConditionDefinition> orderedConditions = (await context.RuleConditionDefinitionRepository.GetAllAssociatedWithRule(r.Id, new DataQuery())).Data.ToList();
			RuleConditionDefinition startingContoionDefinition = orderedConditions.Where(c => c.Id == r.StartingConditionId).FirstOrDefault() ?? orderedConditions.First();

			IQueryable<KnowledgeBasePostEF> knowledgeBaseDataQuery = context.KnowledgeBasePostRepository.EFContext;

			result.Add(startingContoionDefinition.Id, knowledgeBaseDataQuery);
			BuidlKnowledgeBaseConditionQuery(context, result, orderedConditions, startingContoionDefinition.Id, actionsOnTrue);

			return result;
		}

		/// <summary>
		/// Knowledge base version of the walk, with the same removal rule as the CI relation
		/// builder.
		/// </summary>
		private void BuidlKnowledgeBaseConditionQuery(DAOContext context, Dictionary<Guid, IQueryable<KnowledgeBasePostEF>> result, List<RuleConditionDefinition> orderedConditions, Guid conditionId, bool actionsOnTrue)
		{
			RuleConditionDefinition conditionDefinition = orderedConditions.Where(x => x.Id == conditionId).FirstOrDefault();

			ISubjectCondition condition = new SubjectConditionFactory().Create(new List<BaseModel>() { new KnowledgeBasePost() }, conditionDefinition, context, userService);
			if (conditionDefinition.ContinueWithCheckIfTrue != null)
			{
				Guid newConditionId = conditionDefinition.ContinueWithCheckIfTrue.Value;
				result.Add(newConditionId, ((KnowledgeBasePostCondition)condition).GetDataQueryOnTrue(result[conditionDefinition.Id]));
				this.BuidlKnowledgeBaseConditionQuery(context, result, orderedConditions, newConditionId, actionsOnTrue);
			}
			if (conditionDefinition.ContinueWithCheckIfFalse != null)
			{
				Guid newConditionId = conditionDefinition.ContinueWithCheckIfFalse.Value;
				result.Add(newConditionId, ((KnowledgeBasePostCondition)condition).GetDataQueryOnFalse(result[conditionId]));
				this.BuidlKnowledgeBaseConditionQuery(context, result, orderedConditions, newConditionId, actionsOnTrue);
			}
			if ((conditionDefinition.ContinueWithCheckIfTrue != null || conditionDefinition.ContinueWithCheckIfFalse != null) && !(actionsOnTrue ? conditionDefinition.InvokeActionsIfTrue : conditionDefinition.InvokeActionsIfFalse))
			{
				result.Remove(conditionDefinition.Id);
			}
			if (actionsOnTrue && conditionDefinition.InvokeActionsIfTrue)
			{
				result[conditionDefinition.Id] = ((KnowledgeBasePostCondition)condition).GetDataQueryOnTrue(result[conditionId]);
			}
			if (!actionsOnTrue && conditionDefinition.InvokeActionsIfFalse)
			{
				result[conditionDefinition.Id] = ((KnowledgeBasePostCondition)condition).GetDataQueryOnFalse(result[conditionId]);
			}
		}
	}
}
