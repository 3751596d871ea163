/*
 * Assigns an issue to an assignee group and, optionally, one person as a rule action.
 * DoActionAsync confirms the issue exists and picks the person through GetPersonToAssignId: fewest
 * open issues, next in the group's queue, or a fixed id, with an optional absence check. It then
 * delegates the writes to AssignAssigneeGroupToIssueAction and AssignPersonListToIssueAction,
 * which share this action's DAOContext. When a person is chosen and the configured group differs
 * from the issue's current one, the nested actions receive the negated flag, and a single
 * UpdateIssue rule run is started here once both changes are made. Sequential assignment also
 * records the chosen person in the group's queue afterward.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Shared.Exceptions;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    /// <summary>
    /// GetPersonToAssignId decides which person source applies: AssignPersonWithFewestOpenIssues
    /// takes precedence over AssignPersonsSequentially, which takes precedence over
    /// AssigneePersonId. Both group-based modes need AssigneeGroupId.
    /// </summary>
    public class AssignAssigneeGroupAndPersonToIssueActionParams
    {
        public Guid? AssigneeGroupId { get; set; }
        public Guid? AssigneePersonId { get; set; }
        public bool NotAssignAbsentPersonWithoutSubstitute { get; set; }
        public bool AssignPersonWithFewestOpenIssues { get; set; }
        public bool AssignPersonsSequentially { get; set; }
    }

    public class AssignAssigneeGroupAndPersonToIssueAction : IssueAction, IRuleAction
    {
        /// <summary>
        /// Passed on to the nested assignment actions.
        /// </summary>
        private readonly ICallingUserService callingUserService;
        /// <summary>
        /// Passed to the nested assignment actions and to the RulesInvoker started at the end of
        /// DoActionAsync.
        /// </summary>
        private readonly IServiceProvider serviceProvider;

        protected AssignAssigneeGroupAndPersonToIssueActionParams _params { get; private set; }
        public bool IsQueuable { get; set; }

        public Task AddToQueueAsync()
        {
            // nothing to do here;
            return null;
        }

        public AssignAssigneeGroupAndPersonToIssueAction(Guid issueId, AssignAssigneeGroupAndPersonToIssueActionParams _params, DAOContext context, ICallingUserService callingUserService, IServiceProvider serviceProvider, bool invoke = true, Guid? ruleId = null, Guid? actionId = null, Guid? workflowNodeId = null) : base (issueId, actionId, ruleId, workflowNodeId, context)
        {
            this._params = _params;
            this.callingUserService = callingUserService;
            this.serviceProvider = serviceProvider;
        }

        public async Task DoActionAsync()
        {
            // The check runs before any change, so a missing issue fails with
            // HttpNotFoundException and nothing is written.
            if (!await context.IssueRepository.ExistsIssue(issueId))
            {
                throw new HttpNotFoundException(string.Format("Ticket with ID {0} does not exist!", issueId));
            }

            Guid? personToAssignId = await GetPersonToAssignId();
            // Read before the group is assigned, so it still holds the issue's previous group for
            // the comparison below.
            var issueAssigneeGroupId = await context.IssueRepository.GetIssueAssigneeGroupId(issueId);
            // True only when a person was found, a group is configured and that group differs from
            // the current one. For example, current group A, configured group B and a chosen
            // person give true, while configured group A gives false.
            var triggerRuleEvent = personToAssignId != null && _params.AssigneeGroupId != null && issueAssigneeGroupId != _params.AssigneeGroupId;
            await AssignAssigneeGroup(triggerRuleEvent);
            if (personToAssignId != null)
                await AssignPerson(personToAssignId.Value, triggerRuleEvent);
            // The queue position moves only after the person has actually been assigned, so
            // sequential mode advances once per assignment.
            if (_params.AssignPersonsSequentially && _params.AssigneeGroupId.HasValue && personToAssignId.HasValue)
                await context.UserGroupMemberRepository.SetLastAssignmentPersonToIssueByQueueDate(_params.AssigneeGroupId.Value, personToAssignId.Value);
            if(triggerRuleEvent)
            {
                // The issue is reloaded after both assignments so the rules evaluate its new group
                // and person.
                var issue = (await context.IssueRepository.GetAsNoTrackingAsync(issueId)).Data.FirstOrDefault();
                await new RulesInvoker(EventType.UpdateIssue,
                                       issue,
                                       context,
                                       serviceProvider).Invoke();
            }
        }

        /// <summary>
        /// Does nothing when no group is configured, leaving the issue's group as it is.
        /// </summary>
        private async Task AssignAssigneeGroup(bool triggerRuleEvent)
        {
            if (_params.AssigneeGroupId == null)
                return;
            // The nested action receives !triggerRuleEvent, the opposite of whether DoActionAsync
            // will start the UpdateIssue rule run itself, along with this action's rule and action
            // ids.
            AssignAssigneeGroupToIssueAction assignmentAction = new(issueId, new AssignAssigneeGroupToIssueActionParams()
            {
                AssigneeGroupId = _params.AssigneeGroupId.Value,
            }, context, callingUserService, serviceProvider, !triggerRuleEvent, ruleId, ruleActionId);
            await assignmentAction.DoActionAsync();
        }

        /// <summary>
        /// Looks up the Assignee relation context by its system code and assigns the single person
        /// under it through AssignPersonListToIssueAction, not as an additional assignee.
        /// </summary>
        private async Task AssignPerson(Guid personId, bool triggerRuleEvent)
        {
            var assigneeRelationContexId = await context.IssueRelationContextRepository.GetRelationContextIdBySystemCode(IssuePersonRelationContextCode.Assignee);

            AssignPersonListToIssueActionParams assignmentParams = new()
            {
                PersonIds = [personId],
                RelationContextId = assigneeRelationContexId,
                AddAnotherAssigneePerson = false
            };
            AssignPersonListToIssueAction assignmentAction = new(issueId, assignmentParams, context, callingUserService, serviceProvider, !triggerRuleEvent, ruleId, ruleActionId);
            await assignmentAction.DoActionAsync();
        }

        private async Task<Guid?> GetPersonToAssignId()
        {
            // With no person source configured, the method returns null and only the group is
            // assigned.
            if (_params.AssigneePersonId == null && !_params.AssignPersonWithFewestOpenIssues && !_params.AssignPersonsSequentially)
                return null;
            var assigneePersonId = default(Guid?);
            if (_params.AssignPersonWithFewestOpenIssues)
            {
                // AssigneeGroupId must have a value here, because reading .Value on an empty Guid?
                // throws InvalidOperationException.
                var assigneeGroupMemberIds = await context.UserGroupRepository.GetPresentUserGroupMemberPersonIds(_params.AssigneeGroupId.Value);
                if (assigneeGroupMemberIds == null || assigneeGroupMemberIds.Count() == 0)
                {
                    // When no member is present, all group members are considered instead.
                    assigneeGroupMemberIds = await context.UserGroupRepository.GetUserGroupMemberPersonIds(_params.AssigneeGroupId.Value);
                }
                // -1 marks that no member has been counted yet. The strict less-than keeps the
                // first member on ties: counts 3, 1, 1 pick the second member, and an empty member
                // list leaves the result null.
                var minOpenIssuesCount = -1;
                foreach (var memberId in assigneeGroupMemberIds)
                {
                    var memberOpenIssuesCount = await context.IssueRepository.GetAllOpenedIssuesAssigneToPerson_Count(memberId);
                    if (minOpenIssuesCount == -1 || memberOpenIssuesCount < minOpenIssuesCount)
                    {
                        minOpenIssuesCount = memberOpenIssuesCount;
                        assigneePersonId = memberId;
                    }
                }
            }
            else if (_params.AssignPersonsSequentially)
            {
                assigneePersonId = await GetNextToAssign();
            }
            else
            {
                assigneePersonId = _params.AssigneePersonId.Value;
            }

            // The absence check applies whichever source chose the person, and only when
            // NotAssignAbsentPersonWithoutSubstitute is set.
            if (assigneePersonId.HasValue && _params.NotAssignAbsentPersonWithoutSubstitute && !await context.PersonDAORepository.IsPresent(assigneePersonId.Value)) 
            {
                var substituteService = new PersonAbsenceService(context);
                var substituteId = await substituteService.GetSubstituteId(assigneePersonId.Value, DateTime.Now);
                // A substitute only permits the assignment; the id returned is still that of the
                // absent person, not the substitute.
                if (!substituteId.HasValue)
                    return null;
            }
            return assigneePersonId;
        }

        /// <summary>
        /// Returns null when the group has no present member. Otherwise the repository picks the
        /// first present person by queue order, and DoActionAsync later updates that order through
        /// SetLastAssignmentPersonToIssueByQueueDate.
        /// </summary>
        private async Task<Guid?> GetNextToAssign()
        {
            if (!await context.UserGroupRepository.AnyPresentMember(_params.AssigneeGroupId.Value))
                return null;

            return await context.UserGroupMemberRepository.GetFirstPresentPersonIdToAssignByQueue(_params.AssigneeGroupId.Value);
        }
    }
}
