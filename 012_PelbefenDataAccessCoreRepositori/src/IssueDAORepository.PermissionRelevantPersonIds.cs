using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    /// <summary>
    /// Repository for retrieving permission-relevant person IDs linked to an issue.
    /// These are used to determine whether an authenticated person qualifies to post comments,
    /// change the comment visibility, etc.
    /// </summary>
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {
        #region Public methods

        /// <summary>
        /// Returns the deduplicated set of person IDs that are directly linked to
        /// and permission-relevant to the specified issue.
        /// Expected payload: <see cref="Guid"/> (issue ID) — returns <see cref="List{T}"/> of <see cref="Guid"/> (person IDs).
        /// </summary>
        public async Task<List<Guid>> GetPermissionRelevantPersonIdsAsync(Guid issueId)
        {
            // A HashSet collapses duplicates, since one person often appears in several roles (for
            // example author and assignee), so the returned list holds each ID once.
            var allPersonIds = new HashSet<Guid>();

            // ---------------------------------------------------------------
            // 1. Issue-level direct persons: author, reporter, service recipient.
            // ---------------------------------------------------------------
            var issue = await _context.Issue
                .Where(x => x.Id == issueId)
                .Select(x => new
                {
                    x.AuthorId,
                    x.ReporterId,
                    x.ServiceRecipientId
                })
                .FirstOrDefaultAsync();

            // An unknown issue ID yields an empty list rather than an exception, so callers grant
            // no issue-linked permission and the remaining queries are not run.
            if (issue == null)
            {
                return new List<Guid>();
            }

            // Each person link on the issue is optional; absent links are skipped, so an issue
            // with none of them set contributes no IDs at this step.
            if (issue.AuthorId.HasValue) allPersonIds.Add(issue.AuthorId.Value);
            if (issue.ReporterId.HasValue) allPersonIds.Add(issue.ReporterId.Value);
            if (issue.ServiceRecipientId.HasValue) allPersonIds.Add(issue.ServiceRecipientId.Value);

            // ---------------------------------------------------------------
            // 2. IssueRelation: persons assigned to the issue via the relations table.
            //    Only permission-relevant contexts (Assignee, Observer) are included.
            // ---------------------------------------------------------------
            var issueRelations = _context.IssueRelation.Where(x => x.IssueId == issueId);

            // IssueRelation rows in any other context, and rows with no PersonId (for example
            // group relations), are skipped here; observer groups are expanded separately below.
            var issueRelationPersonIds = await issueRelations
                .Where(x => x.PersonId.HasValue && (x.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Assignee || x.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Observer))
                .Select(x => x.PersonId.Value)
                .ToListAsync();

            allPersonIds.UnionWith(issueRelationPersonIds);

            // ---------------------------------------------------------------
            // 2b. IssueRelation: persons belonging to a user-group relation whose context is an Observer (UserGroup) context.
            // ---------------------------------------------------------------
            var issueRelationGroupPersonIds = await issueRelations
                .Where(x => x.IssueRelationContext.SystemCode == IssueUserGroupRelationContextCode.ObserverGroup && x.UserGroupId != null)
                .SelectMany(x => x.UserGroup.UserGroupMember)
                .Select(x => x.PersonId)
                .ToListAsync();

            // Only observer groups are expanded into their members; a person counts whether they
            // are related directly or through group membership, and a group with no members adds
            // nothing.
            allPersonIds.UnionWith(issueRelationGroupPersonIds);

            // ---------------------------------------------------------------
            // 3. IssueApproval: approvers for the issue.
            // ---------------------------------------------------------------
            var approvalPersonIds = await _context.IssueApproval
                .Where(x => x.IssueId == issueId)
                .Select(x => x.ApprovalById)
                .ToListAsync();

            // Approvals, form assignments and mentions are collected regardless of their state, so
            // past approvers, fillers and mentioned persons stay permission-relevant.
            allPersonIds.UnionWith(approvalPersonIds);

            // ---------------------------------------------------------------
            // 4. IssueWorkflowForm: persons who must fill a form.
            // ---------------------------------------------------------------
            var formPersonIds = await _context.IssueWorkflowForm
                .Where(x => x.IssueId == issueId)
                .Select(x => x.ToBeFillById)
                .ToListAsync();

            allPersonIds.UnionWith(formPersonIds);

            // ---------------------------------------------------------------
            // 5. IssueComment mentions: persons mentioned in existing comments.
            // ---------------------------------------------------------------
            var mentionedPersonIds = await _context.IssueComments
                .Where(x => x.IssueId == issueId)
                .SelectMany(x => x.Mentions)
                .Select(x => x.PersonId)
                .ToListAsync();

            allPersonIds.UnionWith(mentionedPersonIds);

            // ---------------------------------------------------------------
            // 6. IssueWorkflowStageAction: persons set to process the issue's workflow stage actions.
            // ---------------------------------------------------------------
            var workflowStageActions = _context.IssueWorkflowStageAction
                .Where(x => x.IssueId == issueId);

            // Stage actions bound to a user group or to any agent leave ToBeProcessById null,
            // which is why they are filtered out here and resolved in the steps that follow.
            var stageActionPersonIds = await workflowStageActions
                .Where(x => x.ToBeProcessById != null)
                .Select(x => x.ToBeProcessById.Value)
                .ToListAsync();

            allPersonIds.UnionWith(stageActionPersonIds);

            // 6b. ToBeProcessByAnyMemberOfUserGroup: members of the user groups set to process the issue's workflow stage actions.
            var stageActionGroupPersonIds = await workflowStageActions
                .Where(x => x.ToBeProcessByAnyMemberOfUserGroupId != null)
                .SelectMany(x => x.ToBeProcessByAnyMemberOfUserGroup.UserGroupMember)
                .Select(x => x.PersonId)
                .ToListAsync();

            allPersonIds.UnionWith(stageActionGroupPersonIds);

            // 6c. ToBeProcessByAnyAgent: all agents (persons with IsAgentServiceDesk) if any stage action may be processed by any agent.
            var hasAnyAgentStageAction = await workflowStageActions
                .AnyAsync(x => x.ToBeProcessByAnyAgent);

            // Widens the result to every service-desk agent, not only those tied to the issue, so
            // a single stage action flagged ToBeProcessByAnyAgent grants all agents the same
            // standing as direct participants.
            if (hasAnyAgentStageAction)
            {
                var agentPersonIds = await _context.Person
                    .Where(x => x.IsAgentServiceDesk)
                    .Select(x => x.Id)
                    .ToListAsync();

                allPersonIds.UnionWith(agentPersonIds);
            }

            // The order of the returned IDs follows HashSet enumeration and is not guaranteed, so
            // callers should treat the result as a set.
            return allPersonIds.ToList();
        }

        #endregion

    }
}
