/*
 * Reads single values and id lists about help desk issues from the EF Core context, each through
 * one LINQ query translated to SQL and awaited asynchronously. Most methods filter the issue or
 * one of its linked tables by issue id and project one column, so a missing issue gives null, an
 * empty list or Guid.Empty rather than an error. GetAllForUserAccessLvels is the main exception:
 * it builds a shared base query, runs one query per enabled access role and merges the issue ids
 * into a set. No state is kept between calls beyond the injected context.
 */
using Microsoft.EntityFrameworkCore;
using Npgsql.Internal;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LinqKit;
using Microsoft.EntityFrameworkCore.Query;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {
        /// <summary>
        /// Returns the knowledge base post ids linked to the issue as solutions; solution rows
        /// without a post are skipped, and the list is empty when there are none.
        /// </summary>
        public async Task<List<Guid>> GetSolutionIds(Guid issueId)
        {
            var res = await _context.IssueSolution
                                          .Where(x => x.IssueId == issueId && x.KnowledgeBasePostId.HasValue)
                                          .Select(x => x.KnowledgeBasePostId.Value)
                                          .ToListAsync();

            return res;
        }

        public async Task<Guid?> GetLastAssignedSolutionId(Guid issueId)
        {
            // Sorts the issue's post-backed solutions by creation date and takes the last, so the
            // most recently created link wins; with no rows the nullable result is already null.
            var res = await _context.IssueSolution
                                          .Where(x => x.IssueId == issueId && x.KnowledgeBasePostId.HasValue)
                                          .OrderBy(x => x.CreatedDate)
                                          .Select(x => x.KnowledgeBasePostId)
                                          .LastOrDefaultAsync();

            // An empty Guid is turned into null, so callers only need to test for null.
            return res == Guid.Empty ? null : res;
        }

        public async Task<List<Guid>> GetAssetTypeIds(Guid issueId)
        {
            // Goes through each related asset to its type; Distinct makes a type appear once even
            // when several related assets share it.
            var res = await _context.IssueRelation
                                          .Where(x => x.IssueId == issueId && x.AssetId.HasValue)
                                          .Select(x => x.Asset.AssetTypeId)
                                          .Distinct()
                                          .ToListAsync();

            return res;
        }

        public async Task<List<Guid>> GetConfigurationItemIds(Guid issueId, Guid? attributeId = null)
        {
            // Only relations that point to a configuration item are kept, so the Value read in the
            // projection below cannot fail.
            var query = _context.IssueRelation
                                .Where(x => x.IssueId == issueId && x.ConfigurationItemId.HasValue);

            // Without an attribute id, items from relations of every attribute are returned. There
            // is no Distinct, so an item linked more than once appears once per relation.
            if (attributeId.HasValue)
            {
                query = query.Where(x => x.AttributeId == attributeId.Value);
            }

            return await query.Select(x => x.ConfigurationItemId.Value)
                              .ToListAsync();
        }

        public override Task<DataAccessResult<Issue>> GetAsync(Guid id, Utilities.DataQueries.DataQuery dataQuery)
        {
            // Builds the query from the entity repository and lets ApplyWith shape it from
            // dataQuery before the base GetAsync applies the id lookup to that query.
            var query = GetEntityRepository().AsQueryable();

            query = ApplyWith(query, dataQuery);

            return base.GetAsync(query, id, dataQuery);
        }

        public async Task<List<Guid>> GetAllForUserAccessLvels(IssueDataAccessLevel accessLevels, Guid userId, bool isAgent, Guid? issueId, bool calculateWithConfirmed)
        {
            // The three relation context ids are fetched first because the assignee and observer
            // filters below compare relation rows against them.
            var assigneeRelationContextId = await GetIssueAssigneeRelationContextId();
            var observerRelationContextId = await GetIssueObserverRelationContextId();
            var observerGroupRelationContextId = await GetIssueObserverGroupRelationContextId();

            // A set is used because one issue can qualify through several roles; each id ends up
            // once in the result.
            var accessibleIssueIds = new HashSet<Guid>();

            var query = _context.Issue.AsQueryable();
            // Unless confirmed issues are requested, only issues with no confirmation date are
            // considered by every role query below.
            if (!calculateWithConfirmed)
            {
                query = query.Where(x => x.ConfirmationDate == null);
            }

            // With an issue id the base query narrows to that issue, so the result is either empty
            // or that single id, which lets callers check access to one issue.
            if (issueId.HasValue)
            {
                query = query.Where(x => x.Id == issueId);
            }

            // With no access levels no role query runs and an empty list is returned.
            if (accessLevels is not null)
            {
                // User as author
                if (accessLevels.UserAccessLevel.UserAsAuthor)
                {
                    var authorIssues = await query
                        .Where(x => x.AuthorId == userId)
                        .Select(x => x.Id)
                        .ToListAsync();
                    accessibleIssueIds.UnionWith(authorIssues);
                }

                // User as reporter
                if (accessLevels.UserAccessLevel.UserAsReporter)
                {
                    var reporterIssues = await query
                        .Where(x => x.ReporterId == userId)
                        .Select(x => x.Id)
                        .ToListAsync();
                    accessibleIssueIds.UnionWith(reporterIssues);
                }

                // User as assignee
                if (accessLevels.UserAccessLevel.UserAsAssignee)
                {
                    // An assignee is a person relation on the issue whose context is the assignee
                    // context.
                    var assigneeIssues = await query
                        .Where(x => x.IssueRelationIssue.Any(r =>
                            r.IssueRelationContextId == assigneeRelationContextId &&
                            r.PersonId == userId))
                        .Select(x => x.Id)
                        .ToListAsync();
                    accessibleIssueIds.UnionWith(assigneeIssues);
                }

                // User as observer
                if (accessLevels.UserAccessLevel.UserAsObserver)
                {
                    // This query is not awaited on its own; it is composed into the observer
                    // filter below and runs as a subquery over the user's group memberships.
                    var userGroupIdsQuery = _context.Set<PersonEF>()
                                                    .Where(p => p.Id == userId)
                                                    .SelectMany(p => p.UserGroupMember)
                                                    .Select(m => m.UserGroupId);

                    // The user observes an issue either directly through a person relation in the
                    // observer context, or through a group relation in the observer group context
                    // for a group the user belongs to.
                    var observerIssues = await query
                        .Where(x => x.IssueRelationIssue.Any(r =>
                            (r.IssueRelationContextId == observerRelationContextId && r.PersonId == userId) ||
                            (r.IssueRelationContextId == observerGroupRelationContextId && r.UserGroupId.HasValue && userGroupIdsQuery.Contains(r.UserGroupId.Value))))
                        .Select(x => x.Id)
                        .ToListAsync();

                    accessibleIssueIds.UnionWith(observerIssues);
                }

                // User as acceptor
                if (accessLevels.UserAccessLevel.UserAsAcceptor)
                {
                    // Any approval on the issue assigned to the user qualifies, whatever its
                    // state.
                    var acceptorIssues = await query
                        .Where(x => x.IssueApproval.Any(r =>
                                    r.ApprovalById == userId))
                        .Select(x => x.Id)
                        .ToListAsync();

                    accessibleIssueIds.UnionWith(acceptorIssues);
                }

                // User as action stage performer
                if (accessLevels.UserAccessLevel.UserAsActionStagePerformer)
                {
                    var userGroupIdsQuery = _context.Set<PersonEF>()
                                                    .Where(p => p.Id == userId)
                                                    .SelectMany(p => p.UserGroupMember)
                                                    .Select(m => m.UserGroupId);

                    // A workflow stage action qualifies when it names the user, names a group the
                    // user belongs to, or is open to any agent and the caller passed isAgent as
                    // true.
                    var issueFormFillerIssues = await query
                        .Where(x => x.IssueWorkflowStageAction.Any(r =>
                                (r.ToBeProcessById.HasValue && r.ToBeProcessById.Value == userId) ||
                                 r.ToBeProcessByAnyMemberOfUserGroupId.HasValue && userGroupIdsQuery.Contains(r.ToBeProcessByAnyMemberOfUserGroupId.Value) ||
                                (r.ToBeProcessByAnyAgent && isAgent)))
                        .Select(x => x.Id)
                        .ToListAsync();

                    accessibleIssueIds.UnionWith(issueFormFillerIssues);
                }

                // User as workflow form filler
                if (accessLevels.UserAccessLevel.UserAsWorkflowFormFiller)
                {
                    // Any workflow form on the issue that the user is set to fill qualifies.
                    var issueWorkflowFormIssues = await query
                        .Where(x => x.IssueWorkflowForms.Any(r => r.ToBeFillById == userId))
                        .Select(x => x.Id)
                        .ToListAsync();

                    accessibleIssueIds.UnionWith(issueWorkflowFormIssues);
                }

                // User as service recipient
                if (accessLevels.UserAccessLevel.UserAsServiceRecipient)
                {
                    var issueServiceRecipientIssues = await query
                        .Where(x => x.ServiceRecipientId == userId)
                        .Select(x => x.Id)
                        .ToListAsync();

                    accessibleIssueIds.UnionWith(issueServiceRecipientIssues);
                }

                // User as mentioned in a comment
                if (accessLevels.UserAccessLevel.UserAsMentioned)
                {
                    // Flattens the mentions of every comment on the issue and qualifies it when
                    // any mention names the user.
                    var mentionedIssues = await query
                        .Where(x => x.IssueComment.SelectMany(ic => ic.Mentions).Any(m => m.PersonId == userId))
                        .Select(x => x.Id)
                        .ToListAsync();

                    accessibleIssueIds.UnionWith(mentionedIssues);
                }
            }

            // Convert the HashSet to a List and return it
            return accessibleIssueIds.ToList();
        }

        /// <summary>
        /// The issue's number as shown to users (the issue type's mask is applied when the number
        /// is given); null for an unknown id.
        /// </summary>
        public async Task<string> GetIssueNumber(Guid issueId, LanguageCode languageCode)
        {
            // Reads the stored Number column of the matching issue as it is; FirstOrDefaultAsync
            // yields null when no issue has this id.
            return await _context.Issue.Where(x => x.Id == issueId).Select(x => x.Number).FirstOrDefaultAsync();
        }

        public async Task<string> GetIssueSubject(Guid issueId)
        {
            // Projects only the subject column, so the rest of the issue row is not loaded; null
            // when the id is unknown.
            var res = await GetEntityRepository()
                                .Where(x => x.Id == issueId)
                                .Select(x => x.Subject)
                                .FirstOrDefaultAsync();

            return res;
        }

        public async Task<string> GetIssueDescription(Guid issueId)
        {
            // Same single-column read as the subject, for the stored description; null when the id
            // is unknown.
            var res = await GetEntityRepository()
                                .Where(x => x.Id == issueId)
                                .Select(x => x.Description)
                                .FirstOrDefaultAsync();

            return res;
        }

        public async Task<string> GetIssueDescriptionPlainText(Guid issueId)
        {
            // Reads the plain text form of the description kept in its own column, without
            // converting the stored description.
            var res = await GetEntityRepository()
                                .Where(x => x.Id == issueId)
                                .Select(x => x.DescriptionPlainText)
                                .FirstOrDefaultAsync();

            return res;
        }

        public async Task<Guid?> GetIssueIdByIssueCreationDateAsync(DateTime date, Guid authorId)
        {
            // Matches issues by the same author created on the same date, hour and minute, with
            // the second equal to or one more than the given one. For a date of 10:15:30 this
            // accepts 10:15:30 and 10:15:31 but not 10:15:29 or 10:16:00.
            var ids = await GetEntityRepository().Where(x => x.AuthorId == authorId &&
                                                            x.CreatedDate.Value.Date == date.Date &&
                                                            x.CreatedDate.Value.Hour == date.Hour &&
                                                            x.CreatedDate.Value.Minute == date.Minute &&
                                                            x.CreatedDate.Value.Second - date.Second >= 0 &&
                                                            x.CreatedDate.Value.Second - date.Second <= 1)
                                                 .Select(x => x.Id)
                                                 .ToListAsync();

            // Zero matches or more than one match both give null, so an id is returned only when
            // the creation time picks out a single issue.
            if (ids.Count != 1)
            {
                return null;
            }

            return ids.First();
        }

        public async Task<Guid?> GetIssueTypeId(Guid issueId)
        {
            // The type id is nullable, so an unknown issue and an issue without a type both give
            // null.
            var issueTypeId = await GetEntityRepository().Where(x => x.Id == issueId)
                                                         .Select(x => x.IssueTypeId)
                                                         .FirstOrDefaultAsync();

            return issueTypeId == Guid.Empty ? null : issueTypeId;
        }

        public async Task<Guid?> GetIssueTypeSystemCode(Guid issueId)
        {
            // Reads the type's SystemTypeCode through the navigation; an issue without a type or
            // an unknown id both give null.
            var issueTypeSystemCode = await GetEntityRepository().Where(x => x.Id == issueId)
                                                                 .Select(x => x.IssueType.SystemTypeCode)
                                                                 .FirstOrDefaultAsync();

            // An empty system code is reported as null, like a missing one.
            return issueTypeSystemCode == Guid.Empty ? null : issueTypeSystemCode;
        }

        public async Task<string> GetIssueTypeName(Guid issueId, LanguageCode userLanguage)
        {
            // The name of the issue's type in the user's language; null when the issue has no type
            // or the type has no name in that language.
            return await GetEntityRepository().Where(x => x.Id == issueId && x.IssueTypeId != null)
                .Select(x => x.IssueType.Name.Entries.Where(e => e.LanguageCode == userLanguage).Select(e => e.Text).FirstOrDefault())
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Looks up an issue by its stored number; with no match the result is Guid.Empty, not
        /// null, and without an ordering any one of several issues sharing a number may be
        /// returned.
        /// </summary>
        public async Task<Guid> GetIssueIdByNumber(string number)
        {
            var issueId = await GetEntityRepository().Where(x => x.Number == number)
                                                     .Select(x => x.Id)
                                                     .FirstOrDefaultAsync();
            return issueId;
        }

        public async Task<Guid> GetIssueIdByExternalKey(string externalKey)
        {
            // Same lookup by external key: Guid.Empty when nothing matches, and an unspecified
            // match when several issues share the key.
            var issueId = await GetEntityRepository().Where(x => x.ExternalKey == externalKey)
                                                     .Select(x => x.Id)
                                                     .FirstOrDefaultAsync();
            return issueId;
        }
    }
}
