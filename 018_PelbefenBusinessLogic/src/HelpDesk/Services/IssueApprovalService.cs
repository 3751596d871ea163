/*
 * Creates issue approval records for a workflow node from a JSON parameter set, either for
 * directly resolved persons or for persons tied to the issue's configuration item relations.
 * AddApprovals is the entry point: it gathers direct person ids through GetApprovalPersonIds and
 * person-relation pairs through GetIssueRelationApprovals, then writes each approval together with
 * its own security token. GetNewIssueApproval swaps a person for a substitute where one is found
 * and stamps on the stage, approval id and iteration kept in the instance fields. After each
 * commit that writes rows, the AddIssueApproval rules run, and the issue is queued through
 * IssueUserAccessService once at the end.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Shared.Workflow;
using Pelbefen.BusinessLogic.Services.HelpDesk.Workflows;

namespace Pelbefen.BusinessLogic.HelpDesk.Services;
using IssueRelation = Pelbefen.Domain.Entities.HelpDesk.IssueRelation;

/// <summary>
/// Uses members inherited from IssueWorkflowNodeService: initIssue, context, callingUserService,
/// serviceProvider, absenceService and GetPersonIds.
/// </summary>
public class IssueApprovalService : IssueWorkflowNodeService
{
    /// <summary>
    /// Copied onto every created approval as WorkflowApprovalId, and also used when checking
    /// whether a relation link already exists.
    /// </summary>
    private Guid? _approvalId;
    private Guid? _workflowStageId;
    /// <summary>
    /// Optional; every log call goes through the null-conditional operator, so passing null just
    /// turns logging off.
    /// </summary>
    private readonly WorkflowLogger? _wfLogger;

    public IssueApprovalService(
        Issue issue,
        DAOContext context,
        ICallingUserService? callingUserService,
        IServiceProvider serviceProvider,
        Guid? approvalId,
        Guid? workflowStageId,
        WorkflowLogger? wfLogger = null
        ) : base(issue, context, callingUserService, serviceProvider)
    {
        _approvalId = approvalId;
        _workflowStageId = workflowStageId;
        _wfLogger = wfLogger;
    }

    /// <summary>
    /// Returns true when any person or person-relation pair was found, even if deduplication or an
    /// empty commit meant no row was written.
    /// </summary>
    public async Task<bool> AddApprovals(
        string _params,
        int iterationNumber,
        bool addIssueHistoryEntry = false,
        Guid? ruleId = null,
        Guid? actionId = null,
        Guid? workflowNodeId = null
        )
    {
        // Every option read below comes from this one deserialized object.
        var p = JsonConvert.DeserializeObject<WorkflowApprovalParameters>(_params);

        List<Guid>? approvalPersonIds = null;
        // Direct person approvals are gathered only when approvals are not driven by configuration
        // items; otherwise approvalPersonIds stays null and becomes an empty list below.
        if (p.AddApprovalsByConfigurationItems is false)
        {
            _wfLogger?.Debug("[IssueApprovalService.AddApprovals] AddApprovalsByConfigurationItems={AddApprovalsByConfigurationItems} Starting GetApprovalPersonIds", p.AddApprovalsByConfigurationItems);
            approvalPersonIds = await GetApprovalPersonIds(p);
        }

        List<IssueRelationApproval>? issueRelationApprovals = null;
        // Relation approvals are needed either for explicit relation types or when configuration
        // item relations drive the approvals.
        if ((p.PersonsRelatedToCIRelationTypeIds?.Count ?? 0) > 0 || p.AddApprovalsByConfigurationItems is true)
        {
            _wfLogger?.Debug("[IssueApprovalService.AddApprovals] PersonsRelatedToCIRelationTypeIdsCount={PersonsRelatedToCIRelationTypeIdsCount} AddApprovalsByConfigurationItems={AddApprovalsByConfigurationItems} Starting GetIssueRelationApprovals", p.PersonsRelatedToCIRelationTypeIds?.Count, p.AddApprovalsByConfigurationItems);
            issueRelationApprovals = await GetIssueRelationApprovals(p);
        }

        // Turning nulls into empty lists lets the loops and the final count run without null
        // checks.
        approvalPersonIds = approvalPersonIds ?? [];
        issueRelationApprovals = issueRelationApprovals ?? [];

        var addedApprovals = new List<IssueApproval>();

        foreach (var id in approvalPersonIds)
        {
            // The approver may be a substitute, so ApprovalById can differ from id.
            var approval = await GetNewIssueApproval(id, _approvalId, _workflowStageId, iterationNumber);

            approval.AcceptanceFormId = p.AcceptanceFormId;
            approval.RejectionFormId = p.RejectionFormId;
            if (p.RequireOnlyOneApprovalOrRejection)
            {
                approval.CancelOthersPendingAfterApproveOrReject = true;
            }

            // Compares the approver after substitution, so if two persons share the same
            // substitute, only the first gets an approval in this call.
            if (!addedApprovals.Any(x => x.ApprovalById == approval.ApprovalById))
            {
                // Each approval gets its own token, and the token and approval are committed
                // together, one person at a time.
                var securityToken = await GetNewSecurityToken();

                approval.SecurityTokenId = securityToken.Id;

                await context.SecurityTokenRepository.AddAsync(securityToken);
                await context.IssueApprovalRepository.AddAsync(approval);

                // History and rules only follow when the commit wrote something; a zero result
                // skips this person without any error.
                if (await context.CommitAsync() > 0)
                {
                    if (addIssueHistoryEntry)
                    {
                        // Looked up by the original person id, not the substitute, so the history
                        // text names the person who was asked. person.FullName assumes this lookup
                        // found a row.
                        var person = (await context.PersonDAORepository.GetAsNoTrackingAsync(id)).Data?.FirstOrDefault();

                        var issueHistoryService = new IssueHistoryService(context, callingUser: callingUserService);

                        var issueHistory = await issueHistoryService.PrepareIssueHistoryDO(
                            initIssue.Id,
                            SystemAttributeCode.IssueApproval,
                            oldId: null, oldText: null, newId: id,
                            newText: person.FullName,
                            changeType: AttributeChangeType.Create,
                            actionId: actionId,
                            ruleId: ruleId,
                            workflowNodeId: workflowNodeId
                            );

                        await context.IssueHistoryRepository.AddAsync(issueHistory);
                        await context.CommitAsync();
                    }

                    addedApprovals.Add(approval);

                    // Rules run once per created approval, after its commit.
                    await new RulesInvoker(EventType.AddIssueApproval, initIssue, context, serviceProvider).Invoke();
                }
            }
        }
        _wfLogger?.Debug("[IssueApprovalService.AddApprovals] Created {AddedApprovalsCount} direct person approvals (independent of CI relations)", addedApprovals.Count);

        // Groups pairs by person; for example, pairs (A,r1), (A,r2), (B,r1) give A -> [r1, r2] and
        // B -> [r1].
        var personGroupedApprovals = issueRelationApprovals.GroupBy(x => x.PersonId).ToDictionary(x => x.Key, y => y.Select(x => x.IssueRelationId).ToList());
        foreach (var approvalGroup in personGroupedApprovals)
        {
            // With grouping on, A in the example above gets one approval covering r1 and r2; with
            // it off, A gets two approvals, one for each relation.
            if (p.GroupApprovalOrRejectionForAllCIs)
            {
                _wfLogger?.Debug("[IssueApprovalService.AddApprovals] GroupApprovalOrRejectionForAllCIs enabled. Adding single approval for PersonId={PersonId} with {RelationCount} relations", approvalGroup.Key, approvalGroup.Value.Count);
                
                await AddApprovalWithRelations(
                    approvalGroup.Key,
                    approvalGroup.Value,
                    p,
                    iterationNumber
                );
            }
            else
            {
                _wfLogger?.Debug("[IssueApprovalService.AddApprovals] GroupApprovalOrRejectionForAllCIs disabled. Creating {RelationCount} separate approvals for PersonId={PersonId}", approvalGroup.Value.Count, approvalGroup.Key);
                
                foreach (var relationId in approvalGroup.Value)
                {
                    await AddApprovalWithRelations(
                        approvalGroup.Key,
                        [relationId],
                        p,
                        iterationNumber
                    );
                }
            }
        }
        _wfLogger?.Debug("[IssueApprovalService.AddApprovals] Finished processing CI relations for {PersonCount} unique persons. Total CI-related approvals depend on grouping settings", personGroupedApprovals.Count);

        // Runs once after all direct and relation approvals, whether or not any row was written.
        await new IssueUserAccessService(context).AddIssueToQueue(initIssue.Id);

        return approvalPersonIds.Count > 0 || issueRelationApprovals.Count > 0;
    }

    /// <summary>
    /// Builds one approval linked to the given relations; the approval is stored only if at least
    /// one link is new.
    /// </summary>
    private async Task AddApprovalWithRelations(
        Guid personId,
        List<Guid> issueRelationIds,
        WorkflowApprovalParameters _params,
        int iterationNumber)
    {
        var approval = await GetNewIssueApproval(personId, _approvalId, _workflowStageId, iterationNumber);
        approval.AcceptanceFormId = _params.AcceptanceFormId;
        approval.RejectionFormId = _params.RejectionFormId;
        if (_params.RequireOnlyOneApprovalOrRejection)
        {
            approval.CancelOthersPendingAfterApproveOrReject = true;
        }

        // Create relations
        var relations = new List<IssueApprovalRelation>();
        foreach (var relationId in issueRelationIds)
        {
            // Each link takes approval.Id before the approval is added to the context, and the
            // links and the approval are saved by the same commit below.
            relations.Add(new IssueApprovalRelation
            {
                IssueApprovalId = approval.Id,
                IssueRelationId = relationId
            });
        }

        // Filter out relations that already exist
        var anyRelationAdded = false;
        if (relations.Count > 0)
        {
            foreach (var relation in relations)
            {
                // The duplicate check uses the approver after substitution together with the
                // workflow approval id, so a link this approver already has under this workflow
                // approval is not added again.
                if (!await context.IssueApprovalRelationRepository.Exists(
                    relation.IssueRelationId,
                    approval.ApprovalById,
                    approval.WorkflowApprovalId))
                {
                    await context.IssueApprovalRelationRepository.AddAsync(relation);
                    anyRelationAdded = true;
                }
            }
        }

        // Save the approval only if at least one relation was added
        if (anyRelationAdded)
        {
            var securityToken = await GetNewSecurityToken();
            approval.SecurityTokenId = securityToken.Id;

            await context.SecurityTokenRepository.AddAsync(securityToken);
            await context.IssueApprovalRepository.AddAsync(approval);
        }

        // Commits even when nothing was added; rules run only if the commit reports written rows.
        if (await context.CommitAsync() > 0)
        {
            await new RulesInvoker(EventType.AddIssueApproval, initIssue, context, serviceProvider).Invoke();
        }
    }

    /// <summary>
    /// Resolves candidate persons through GetPersonIds, then drops those who already hold an
    /// approval without relations when each person may decide only once in the workflow.
    /// </summary>
    private async Task<List<Guid>> GetApprovalPersonIds(WorkflowApprovalParameters p)
    {
        var personIds = await GetPersonIds(p);
        _wfLogger?.Debug("[IssueApprovalService.GetApprovalPersonIds] Retrieved persons ({Count}) {PersonIds}", personIds.Count, personIds);
        
        var resultPersonIds = new List<Guid>();

        foreach (var personId in personIds)
        {
            // The repository is queried only when
            // RequireOnlyOnePersonApprovalOrRejectionInWorkflow is set. The check uses the
            // original id, before any substitute is applied.
            var alreadyApproved =
                p.RequireOnlyOnePersonApprovalOrRejectionInWorkflow &&
                (await context.IssueApprovalRepository.AnyApprovalWithoutRelations(initIssue.Id, personId));

            if (alreadyApproved)
            {
                _wfLogger?.Debug("[IssueApprovalService.GetApprovalPersonIds] PersonId={PersonId} skipped because RequireOnlyOnePersonApproval is enabled and an approval already exists", personId);
            }
            else
            {
                resultPersonIds.Add(personId);
            }
        }

        // Distinct keeps the first occurrence of each id, so repeated ids from GetPersonIds yield
        // one approval each.
        var distinctPersonIds = resultPersonIds.Distinct().ToList();
        _wfLogger?.Debug("[IssueApprovalService.GetApprovalPersonIds] Final distinct persons ({Count}) {PersonIds}", distinctPersonIds.Count, distinctPersonIds);
        
        return distinctPersonIds;
    }

    private async Task<IssueApproval> GetNewIssueApproval(
        Guid personId,
        Guid? approvalId,
        Guid? workflowStageId,
        int iterationNumber
        )
    {
        var result = new IssueApproval();

        result.IssueId = initIssue.Id;
        result.ApprovalById = personId;
        // Substitutes are looked up at the local current time, while CreatedDate below uses UTC.
        var substituteId = await absenceService.GetSubstituteId(personId, DateTime.Now);
        if (substituteId.HasValue)
        {
            result.ApprovalById = substituteId.Value;
        }

        result.WorkflowApprovalId = approvalId;
        result.WorkflowStageId = workflowStageId;
        result.CreatedDate = DateTime.UtcNow;
        result.CreatedByUserId = callingUserService?.IdentityId;
        result.WorkflowNodeApprovalIterationNumber = iterationNumber;

        return result;
    }

    /// <summary>
    /// Builds unique person-relation pairs from the issue's configuration item relations.
    /// </summary>
    private async Task<List<IssueRelationApproval>> GetIssueRelationApprovals(WorkflowApprovalParameters p)
    {
        var result = new List<IssueRelationApproval>();

        List<IssueRelation>? issueRelations = null;

        if (p.SkipPreviouslyRejectedCIs)
        {
            _wfLogger?.Debug("[IssueApprovalService.GetIssueRelationApprovals] Retrieving relations NOT rejected in previous approvals, because SkipPreviouslyRejectedCIs is enabled");
            // This query returns the list directly, whereas the other branch unwraps .Data from a
            // result wrapper.
            issueRelations = await context.IssueRelationRepository.GetIssueConfigurationItemsRelationsNotRejectedInPreviousApprovals(initIssue.Id);
        }
        else
        {
            _wfLogger?.Debug("[IssueApprovalService.GetIssueRelationApprovals] Retrieving all relations, because SkipPreviouslyRejectedCIs is disabled");
            issueRelations = (await context.IssueRelationRepository.GetIssueConfigurationItemsRelations(initIssue.Id)).Data;
        }
        _wfLogger?.Debug("[IssueApprovalService.GetIssueRelationApprovals] Retrieved {RelationsCount} relations", issueRelations?.Count);

        // The loop variable holds a relation type id despite its name and is passed as the second
        // argument to the person lookup. For each type and each relation, every active person tied
        // to that relation's configuration item is paired with the relation.
        foreach (var personId in p.PersonsRelatedToCIRelationTypeIds ?? [])
        {
            foreach (var issueRelation in issueRelations)
            {
                // ConfigurationItemId.Value throws InvalidOperationException if a relation has no
                // configuration item, so both relation queries are expected to return only
                // relations that have one.
                var ciPersons = await context.PersonDAORepository.GetActivePersonIdsRelatedToConfigurationItem(issueRelation.ConfigurationItemId.Value, personId);

                foreach (var a in ciPersons)
                {
                    await AddIssueRelationApprovalRequired(result, a, issueRelation, p);
                }
            }
        }

        if (p.AddApprovalsByConfigurationItems is false)
        {
            _wfLogger?.Debug("[IssueApprovalService.GetIssueRelationApprovals] Stopping further processing - AddApprovalsByConfigurationItems is disabled. Returning {ApprovalsCount} approvals collected by relation types", result.Count);
            return result;
        }

        // Each relation is paired with the same persons from GetApprovalPersonIds; for example,
        // persons A and B with relations r1, r2 and r3 give up to six pairs. The person set is
        // fetched again for each relation.
        foreach (var issueRelation in issueRelations)
        {
            var ciPersons = await GetApprovalPersonIds(p);

            foreach (var a in ciPersons)
            {
                await AddIssueRelationApprovalRequired(result, a, issueRelation, p);
            }
        }

        _wfLogger?.Debug("[IssueApprovalService.GetIssueRelationApprovals] Finished. Total approvals collected: {TotalApprovalsCount}", result.Count);
        return result;
    }

    /// <summary>
    /// Adds a person-relation pair unless the one-decision rule finds an earlier approval or the
    /// pair has already been collected.
    /// </summary>
    private async Task AddIssueRelationApprovalRequired(List<IssueRelationApproval> result, Guid personId, IssueRelation r, WorkflowApprovalParameters p)
    {
        // With the flag set, a person is skipped if they already hold an approval without
        // relations on the issue, or an approval for this configuration item.
        var issuePersonApprovalExists = p.RequireOnlyOnePersonApprovalOrRejectionInWorkflow &&
                                        (await context.IssueApprovalRepository.AnyApprovalWithoutRelations(initIssue.Id, personId) ||
                                        await context.IssueApprovalRepository.AnyConfigurationItemApproval(initIssue.Id, personId, r.ConfigurationItemId.Value));

        if (issuePersonApprovalExists)
        {
            _wfLogger?.Debug("[IssueApprovalService.AddIssueRelationApprovalRequired] Skipped PersonId={PersonId} for RelationId={RelationId} because RequireOnlyOnePersonApprovalOrRejectionInWorkflow is enabled and approval already exists (CI: {ConfigurationItemId})", personId, r.Id, r.ConfigurationItemId);
            return;
        }

        // Keeps result free of duplicate pairs, since the relation-type loop and the configuration
        // item loop can produce the same pair.
        if (!result.Exists(x => x.PersonId == personId && x.IssueRelationId == r.Id))
        {
            result.Add(new IssueRelationApproval(personId, r.Id));
        }
    }

    private async Task<SecurityToken> GetNewSecurityToken()
    {
        var result = new SecurityToken();

        // The token value is a new random GUID string.
        result.Value = Guid.NewGuid().ToString();
        result.TokenType = SecurityTokenType.IssueApproval;
        result.CreatedDate = DateTime.UtcNow;

        // 1440 minutes is passed as the fallback value; with that lifetime, a token created at
        // 10:00 UTC expires at 10:00 UTC the next day.
        var securityTokenLifetimeInMinutes = await context.Configuration.GetIntValue("IssueApprovalSecurityTokenLifetimeInMinutes", 24 * 60); // 24 hours;
        result.ExpirationDate = DateTime.UtcNow.AddMinutes(securityTokenLifetimeInMinutes);

        return result;
    }

    /// <summary>
    /// Pairs a person with an issue relation; AddApprovals groups these pairs by PersonId.
    /// </summary>
    public class IssueRelationApproval(Guid personId, Guid issueRelationId)
    {
        public Guid PersonId { get; set; } = personId;

        public Guid IssueRelationId { get; set; } = issueRelationId;
    }
}
