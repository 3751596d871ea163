/*
 * Links a person to an issue under a relation context and then logs the change and raises rule
 * events. DoActionAsync first checks the issue and the person, and for the assignee context it
 * also checks the person's permission. If the person has a substitute at the current time, the
 * relation goes to the substitute instead. After the relation is committed, the method loads the
 * system relation contexts and writes a history record unless the context is the Jira assignee
 * one. It then fires a RulesInvoker event chosen from the context and the calling user, and queues
 * the issue for assignee or observer links. _params.PersonId is overwritten during the call, so
 * every step after the substitute lookup uses the substitute's ID.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Exceptions;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;

public class AssignPersonToIssueAction : IssueAction
{
    /// <summary>
    /// Mutable on purpose within DoActionAsync: PersonId is replaced by a substitute's ID, which
    /// changes the params object the caller passed in.
    /// </summary>
    protected AssignPersonToIssueActionParams _params { get; private set; }
    private readonly ICallingUserService callingUserService;

    private readonly IStringLocalizer<SharedResource> localizer;
    private readonly IServiceProvider serviceProvider;
    /// <summary>
    /// Gates only the AssignedPersonToIssue event; the self-assignment and observer events fire
    /// whatever its value.
    /// </summary>
    private readonly bool triggerRuleEvent;

    public AssignPersonToIssueAction(Guid issueId, AssignPersonToIssueActionParams _params,
                                     DAOContext context, ICallingUserService callingUserService, IServiceProvider serviceProvider, bool triggerRuleEvent = true,
                                     Guid? ruleId = null, Guid? actionId = null, Guid? workflowNodeId = null) :
                                     base(issueId, actionId, ruleId, workflowNodeId, context)
    {
        this._params = _params;
        this.callingUserService = callingUserService;
        // Resolved with GetService, so it is null when no localizer is registered; it is only read
        // when building the inactive-person message.
        localizer = serviceProvider.GetService<IStringLocalizer<SharedResource>>();
        this.serviceProvider = serviceProvider;
        this.triggerRuleEvent = triggerRuleEvent;
    }

    public async Task DoActionAsync()
    {
        // The issue is loaded without tracking and is only read here, for its Id and as the
        // subject passed to RulesInvoker.
        var issue = await context.IssueRepository.GetIssueAsNoTracking(issueId);

        if (issue == null)
        {
            throw new HttpNotFoundException($"Ticket with ID {issueId} does not exist!");
        }

        // Person exists
        if (!await context.PersonDAORepository.Exists(_params.PersonId))
        {
            throw new HttpNotFoundException($"Person with ID {_params.PersonId} does not exist!");
        }

        // Person is active
        if (!await context.PersonDAORepository.IsActive(_params.PersonId))
        {
            string inactivePersonFullName = await context.PersonDAORepository.GetPersonFullName(_params.PersonId);

            // The localized template keeps a literal {0} placeholder, which is filled by string
            // replacement rather than by the localizer's formatting arguments.
            throw new HttpConflictException(localizer["Person '{0}' is inactive!"].Value.Replace("{0}", inactivePersonFullName));
        }

        // Person and relation does not already exist
        if (context.IssueRelationRepository.ExistsIssuePersonRelation(issueId, _params.PersonId, _params.RelationContextId))
        {
            throw new HttpConflictException($"Person with ID {_params.PersonId} is already assigned to this issue!");
        }


        // Can be null. It is only dereferenced in the assignee permission check below.
        Guid? issuePersonIdentityId = await context.UserIdentityRepository.GetFirstIdentityIdByPersonId(_params.PersonId);

        Guid? relationContextSystemCode = null;
        // Without a relation context ID the system code stays null, and the permission check below
        // is skipped.
        if (_params.RelationContextId != null)
        {
            relationContextSystemCode = await context.IssueRelationContextRepository.GetRelationSystemCodeByContextId((Guid)_params.RelationContextId);
        }

        // check if person has issue tickets permission if assignee
        bool requireTicketPermission =
                   relationContextSystemCode != null
                && relationContextSystemCode == IssuePersonRelationContextCode.Assignee
                && !await context.UserIdentityRepository.HasPermission((Guid)issuePersonIdentityId, (int)PermissionCode.AccessToPreviewIssueList);

        // check if person is ticket assignable
        if (requireTicketPermission)
        {
            // This runs only when the context's system code is Assignee and the person's first
            // identity lacks AccessToPreviewIssueList. Short-circuiting means HasPermission is
            // never queried for other contexts.
            throw new HttpConflictException($"Person with ID {_params.PersonId} is not ticket assignable person!");
        }

        // get substitute id for person in case person is absent
        Guid? absentPersonId = null;
        // Example: if person A is absent now and B substitutes, the relation is stored with
        // PersonId B and AbsentPersonId A. All later history entries, names and event checks then
        // use B.
        if (await new PersonAbsenceService(context).GetSubstituteId(_params.PersonId, DateTime.Now) is Guid substitute)
        {
            absentPersonId = _params.PersonId;
            _params.PersonId = substitute;
        }

        IssueRelation relation = new IssueRelation()
        {
            Id = Guid.NewGuid(),
            IssueId = issueId,
            PersonId = _params.PersonId,
            AbsentPersonId = absentPersonId,
            IssueRelationContextId = _params.RelationContextId,
            CreatedDate = DateTime.UtcNow,
            DralaDexId = context.DralaDexId
        };

        await context.IssueRelationRepository.AddAsync(relation);

        // If the commit reports zero changed rows, the method returns without writing history,
        // raising events or queueing the issue.
        if (await context.CommitAsync() == 0)
        {
            return;
        }

        // The three lookups are awaited one after another, left to right, because each await in
        // the tuple completes before the next starts.
        var (assigneeRelationResult, observerRelationResult, jiraAssigneeRelationResult) = (
                                        await context.IssueRelationContextRepository.GetBySystemCodeAsync(IssuePersonRelationContextCode.Assignee),
                                        await context.IssueRelationContextRepository.GetBySystemCodeAsync(IssuePersonRelationContextCode.Observer),
                                        await context.IssueRelationContextRepository.GetBySystemCodeAsync(IssuePersonRelationContextCode.JiraAssignee));


        // Log history change

        var assigneeContextRelation = assigneeRelationResult.Data.FirstOrDefault();
        var observerContextRelation = observerRelationResult.Data.FirstOrDefault();
        var jiraContextRelation = jiraAssigneeRelationResult.Data.FirstOrDefault();

        // Jira assignee links end here, so they get no history record, no rule event and no
        // queueing.
        if (_params.RelationContextId == jiraContextRelation.Id)
        {
            return;
        }

        var personFullName = await context.PersonDAORepository.GetPersonFullName(_params.PersonId);

        // Any context other than the assignee one, including a null context, is logged under the
        // observer attribute. The two null arguments leave the old value empty; the new value is
        // the person's ID and full name.
        IssueHistory historyRecord = await new IssueHistoryService(context, callingUserService, null).PrepareIssueHistoryDO(
                                                              issueId: issue.Id,
                                                              attributeSystemCode: _params.RelationContextId == assigneeContextRelation.Id ?
                                                                                           SystemAttributeCode.IssueAssigneePerson : SystemAttributeCode.IssueObserverPerson,
                                                              null,
                                                              null,
                                                              _params.PersonId,
                                                              personFullName,
                                                              changeType: AttributeChangeType.Create,
                                                              actionId: ruleActionId,
                                                              ruleId: ruleId,
                                                              workflowNodeId: workflowNodeId
                                                               );

        await context.IssueHistoryRepository.AddAsync(historyRecord);

        await context.CommitAsync();

        // This branch takes priority: a non-system caller assigning themselves fires
        // AssignedMeToIssue even when triggerRuleEvent is false. For example, user B assigned as a
        // substitute for A also lands here if B is the caller.
        if (_params.RelationContextId == assigneeContextRelation.Id && !callingUserService.UserIsSystem() && callingUserService.UserId == _params.PersonId)
        {

            await new RulesInvoker(EventType.AssignedMeToIssue, issue, context, serviceProvider).Invoke();
        }
        else if (_params.RelationContextId == assigneeContextRelation.Id && triggerRuleEvent)
        {

            await new RulesInvoker(EventType.AssignedPersonToIssue, issue, context, serviceProvider).Invoke();
        }
        else if (_params.RelationContextId == observerContextRelation.Id)
        {
            // Unlike the assignee branch, the observer branch does not exclude system callers from
            // the self-assignment comparison.
            if (_params.PersonId == callingUserService.UserId)
            {
                await new RulesInvoker(EventType.AssignMeAsIssueObserver, issue, context, serviceProvider).Invoke();
            }
            else
            {
                await new RulesInvoker(EventType.AssignIssueObserver, issue, context, serviceProvider).Invoke();
            }
        }

        if ((_params.RelationContextId == assigneeContextRelation.Id || _params.RelationContextId == observerContextRelation.Id))
        {
            // Runs after the events, and only for the assignee and observer contexts.
            await new IssueUserAccessService(context).AddIssueToQueue(issue.Id);
        }
    }
}
