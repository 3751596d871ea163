/*
 * Reads single values for one issue, or for the people linked to it, by issue id, using EF Core
 * queries that project only the needed column and take the first row. Most Guid-returning getters
 * turn both "no matching row" and a stored Guid.Empty into null, so callers cannot tell these
 * cases apart. The string getters return null when no issue matches. The manager lookup gets the
 * author id through QueryIssueAuthorId and then queries OrganizationPerson with it. The assignee
 * queries select IssueRelation rows whose relation context system code is Assignee.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {
        public async Task<Guid?> GetIssuePersonsAttributeValue(Guid issueId, Guid attributeId)
        {
            // The awaited result is bound to a local so it is tested only once. A null result (no
            // relation row) passes the inequality and comes back as null, and Guid.Empty is also
            // mapped to null. With no ordering, when several relations of the issue share the
            // attribute, the database decides which PersonId is read.
            return await _context.IssueRelation
                .Where(x => x.IssueId == issueId && x.AttributeId == attributeId)
                .Select(x => x.PersonId)
                .FirstOrDefaultAsync() is var nullable && nullable != Guid.Empty ? nullable : null;
        }

        public async Task<Guid?> GetMailBoxConfigurationId(Guid issueId)
        {
            return await GetEntityRepository()
                .Where(x => x.Id == issueId)
                .Select(x => x.MailBoxConfigurationId)
                .FirstOrDefaultAsync() is var nullable && nullable != Guid.Empty ? nullable : null;
        }

        public async Task<Guid?> GetCreatingRuleId(Guid issueId)
        {
            return await GetEntityRepository()
                .Where(x => x.Id == issueId)
                .Select(x => x.CreatingRuleId)
                .FirstOrDefaultAsync() is var nullable && nullable != Guid.Empty ? nullable : null;
        }

        public async Task<Guid?> GetIssueAuthorOrganizationalStructureId(Guid issueId)
        {
            return await GetEntityRepository()
                .Where(x => x.Id == issueId)
                .Select(x => x.AuthorOrganizationalStructureId)
                .FirstOrDefaultAsync() is var nullable && nullable != Guid.Empty ? nullable : null;
        }

        public async Task<Guid?> GetIssueAuthorLocationStructureId(Guid issueId)
        {
            return await GetEntityRepository()
                .Where(x => x.Id == issueId)
                .Select(x => x.AuthorLocationStructureId)
                .FirstOrDefaultAsync() is var nullable && nullable != Guid.Empty ? nullable : null;
        }

        public async Task<Guid?> GetIssueAuthorFirstIndentityId(Guid issueId)
        {
            // The filter needs the author to have at least one identity, so the projection reads
            // the Id of an existing first element. When no issue qualifies, the default Guid.Empty
            // comes back and is turned into null below.
            var uid = await GetEntityRepository()
                .Where(x => x.Id == issueId && x.Author.UserIdentity != null && x.Author.UserIdentity.Count > 0)
                .Select(x => x.Author.UserIdentity.FirstOrDefault().Id)
                .FirstOrDefaultAsync();

            return uid != Guid.Empty ? uid : null;
        }

        public async Task<Guid?> GetIssueAuthorFirstManagerId(Guid issueId)
        {
            // With no ordering, an author who has several OrganizationPerson rows gets the
            // ManagerId of whichever row the database returns first. No row, a null ManagerId, or
            // Guid.Empty all give null.
            var authorId = await QueryIssueAuthorId(issueId);
            var mgr = await _context.OrganizationPerson
                .Where(x => x.PersonId == authorId)
                .Select(x => x.ManagerId)
                .FirstOrDefaultAsync();
            return mgr != Guid.Empty ? mgr : null;
        }

        public async Task<Guid?> GetIssueServiceRecipientFirstIndentityId(Guid issueId)
        {
            // The ServiceRecipientId.HasValue check excludes issues without a recipient, and the
            // identity count check means only recipients with at least one identity produce an id.
            var uid = await GetEntityRepository()
                .Where(x => x.Id == issueId && x.ServiceRecipientId.HasValue && x.ServiceRecipient.UserIdentity != null && x.ServiceRecipient.UserIdentity.Count > 0)
                .Select(x => x.ServiceRecipient.UserIdentity.FirstOrDefault().Id)
                .FirstOrDefaultAsync();

            return uid != Guid.Empty ? uid : null;
        }

        public async Task<Guid?> GetIssueFirstAssigneePersonId(Guid issueId)
        {
            // This takes the first assignee relation with no ordering. It can therefore differ
            // from the first element of GetIssueAssigneePersonIds, which orders by CreatedDate.
            return await _context.IssueRelation
                .Where(x => x.IssueId == issueId && x.PersonId.HasValue && x.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Assignee)
                .Select(x => x.PersonId)
                .FirstOrDefaultAsync() is var nullable && nullable != Guid.Empty ? nullable : null;
        }

        public async Task<List<Guid?>> GetDistinctAssigneePersonIdsOfIssuesWithReporter(Guid personId)
        {
            // Only open issues (no ClosedDate) reported by personId are considered. Distinct
            // collapses repeats, so a person assigned to two such issues, A and B, appears once.
            // The list keeps the Guid? type even though the HasValue filter leaves no null
            // entries.
            return await _context.IssueRelation
                .Where(x => !x.Issue.ClosedDate.HasValue && x.Issue.ReporterId == personId && x.PersonId.HasValue && x.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Assignee)
                .Select(x => x.PersonId)
                .Distinct()
                .ToListAsync();
        }

        public async Task<List<Guid>> GetIssueAssigneePersonIds(Guid issueId)
        {
            // Assignees are ordered oldest relation first. The HasValue filter means .Value is
            // read only on rows that have a person. An unknown issue or an issue without assignees
            // gives an empty list.
            return await _context.IssueRelation
                .Where(x => x.IssueId == issueId && x.PersonId.HasValue && x.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Assignee)
                .OrderBy(x => x.CreatedDate)
                .Select(x => x.PersonId!.Value)
                .ToListAsync();
        }

        public async Task<string> GetIssueAuthorEmail(Guid issueId)
        {
            // Null is returned both when the issue does not exist and when it has no author email.
            return await GetEntityRepository()
                .Where(x => x.Id == issueId)
                .Select(x => x.AuthorEmail)
                .FirstOrDefaultAsync();
        }

        public async Task<string> GetIssueRecipientEmail(Guid issueId)
        {
            return await GetEntityRepository()
                .Where(x => x.Id == issueId)
                .Select(x => x.RecipientEmail)
                .FirstOrDefaultAsync();
        }

        public async Task<string> GetIssueRecipientMailsCc(Guid issueId)
        {
            return await GetEntityRepository()
                .Where(x => x.Id == issueId)
                .Select(x => x.RecipientMailsCc)
                .FirstOrDefaultAsync();
        }

        public async Task<Guid?> GetIssueStatusId(Guid issueId)
        {
            return await GetEntityRepository()
                .Where(x => x.Id == issueId)
                .Select(x => x.IssueStatusId)
                .FirstOrDefaultAsync() is var nullable && nullable != Guid.Empty ? nullable : null;
        }

        public async Task<Guid?> GetJiraIssueStatusId(Guid issueId)
        {
            return await GetEntityRepository()
                .Where(x => x.Id == issueId)
                .Select(x => x.JiraIssueStatusId)
                .FirstOrDefaultAsync() is var nullable && nullable != Guid.Empty ? nullable : null;
        }

        public async Task<string> GetIssueStatusExternalKey(Guid issueId)
        {
            // The HasValue filter stops issues without a status from projecting through an absent
            // IssueStatus. Such issues give null, as an unknown issue does.
            return await GetEntityRepository()
                .Where(x => x.Id == issueId && x.IssueStatusId.HasValue)
                .Select(x => x.IssueStatus.ExternalKey)
                .FirstOrDefaultAsync();
        }

        public async Task<Guid?> GetIssueAssigneeGroupId(Guid issueId)
        {
            return await GetEntityRepository()
                .Where(x => x.Id == issueId)
                .Select(x => x.AssigneeGroupId)
                .FirstOrDefaultAsync() is var nullable && nullable != Guid.Empty ? nullable : null;
        }

        public async Task<string> GetIssueAssigneeGroupName(Guid issueId)
        {
            // A null DisplayName falls back to Name. An empty DisplayName is returned as it is,
            // because ?? tests only for null.
            return await GetEntityRepository()
                .Where(x => x.Id == issueId && x.AssigneeGroupId.HasValue)
                .Select(x => x.AssigneeGroup.DisplayName ?? x.AssigneeGroup.Name)
                .FirstOrDefaultAsync();
        }

        public async Task<Guid?> GetIssueCommunicationChannelId(Guid issueId)
        {
            // Like the other Guid getters, an empty or missing channel id becomes null.
            return await GetEntityRepository()
                .Where(x => x.Id == issueId)
                .Select(x => x.CommunicationChannelId)
                .FirstOrDefaultAsync() is var nullable && nullable != Guid.Empty ? nullable : null;
        }

        public async Task<string> GetIssueReporterCostCenter(Guid issueId)
        {
            // The reporter fields here and below are read from properties of the issue entity
            // itself, not through the ReporterId link to a person. They return null when the issue
            // is missing.
            return await GetEntityRepository()
                .Where(x => x.Id == issueId)
                .Select(x => x.ReporterCostCenter)
                .FirstOrDefaultAsync();
        }

        public async Task<string> GetIssueReporterDepartment(Guid issueId)
        {
            return await GetEntityRepository()
                .Where(x => x.Id == issueId)
                .Select(x => x.ReporterDepartment)
                .FirstOrDefaultAsync();
        }

        public async Task<string> GetIssueReporterJobTitle(Guid issueId)
        {
            return await GetEntityRepository()
                .Where(x => x.Id == issueId)
                .Select(x => x.ReporterJobTitle)
                .FirstOrDefaultAsync();
        }

        public async Task<string> GetIssueReporterLocation(Guid issueId)
        {
            return await GetEntityRepository()
                .Where(x => x.Id == issueId)
                .Select(x => x.ReporterLocation)
                .FirstOrDefaultAsync();
        }
    }
}
