/*
 * Reads single values about one issue for callers that need one field at a time, each method
 * awaiting its own queries against _context. Plain fields come straight from the issue set
 * returned by GetEntityRepository. Address parts take two steps: first a reporter or author id is
 * looked up, then ContactRelation leads to a contact. The "last added" lookups order related rows
 * by a date and take the final one. Guid results turn Guid.Empty, which an empty query over a
 * non-nullable Guid yields, into null, so callers only need to test for null.
 */
using System;
using System.Threading.Tasks;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using System.Linq;

namespace Pelbefen.DataAccess.Core.Repositories
{
    
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {
        /// <summary>
        /// Filters by key and projects one column, so only that column is read; an unknown issue id
        /// yields null, the default for string.
        /// </summary>
        public async Task<string> GetIssueReporterCompany(Guid issueId) =>
            await GetEntityRepository()
                .Where(x => x.Id == issueId)
                .Select(x => x.ReporterCompany)
                .FirstOrDefaultAsync();
        /// <summary>
        /// Makes two round trips: the reporter id comes from QueryIssueReporterId, then the first
        /// contact relation for that person supplies the city, or null when there is none. If the
        /// looked-up id is null, the HasValue guard keeps relations without a person from matching.
        /// </summary>
        public async Task<string> GetIssueReporterAddressCity(Guid issueId)
        {
            var reporterId = await QueryIssueReporterId(issueId);

            return await _context.ContactRelation
                .Where(x => x.PersonId.HasValue && x.PersonId == reporterId)
                .Select(x => x.Contact.AddressCity)
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Same two-step reporter lookup as the city, projecting the street instead.
        /// </summary>
        public async Task<string> GetIssueReporterAddressStreet(Guid issueId)
        {
            var reporterId = await QueryIssueReporterId(issueId);

            return await _context.ContactRelation
                .Where(x => x.PersonId.HasValue && x.PersonId == reporterId)
                .Select(x => x.Contact.AddressStreet)
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Same two-step reporter lookup, projecting the zip code.
        /// </summary>
        public async Task<string> GetIssueReporterAddressZipCode(Guid issueId)
        {
            var reporterId = await QueryIssueReporterId(issueId);

            return await _context.ContactRelation
                .Where(x => x.PersonId.HasValue && x.PersonId == reporterId)
                .Select(x => x.Contact.AddressZipCode)
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Same two-step reporter lookup, projecting the province.
        /// </summary>
        public async Task<string> GetIssueReporterAddressProvince(Guid issueId)
        {
            var reporterId = await QueryIssueReporterId(issueId);

            return await _context.ContactRelation
                .Where(x => x.PersonId.HasValue && x.PersonId == reporterId)
                .Select(x => x.Contact.AddressProvince)
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Same two-step reporter lookup, projecting the country.
        /// </summary>
        public async Task<string> GetIssueReporterAddressCountry(Guid issueId)
        {
            var reporterId = await QueryIssueReporterId(issueId);

            return await _context.ContactRelation
                .Where(x => x.PersonId.HasValue && x.PersonId == reporterId)
                .Select(x => x.Contact.AddressCountry)
                .FirstOrDefaultAsync();
        }

        public async Task<string> GetIssueReporterEmail(Guid issueId) =>
            await GetEntityRepository()
                .Where(x => x.Id == issueId)
                .Select(x => x.ReporterEmail)
                .FirstOrDefaultAsync();
        /// <summary>
        /// Follows the single-column pattern of the reporter company lookup; the other author
        /// fields below repeat it.
        /// </summary>
        public async Task<string> GetIssueAuthorDepartment(Guid issueId) =>
            await GetEntityRepository()
                .Where(x => x.Id == issueId)
                .Select(x => x.AuthorDepartment)
                .FirstOrDefaultAsync();
        public async Task<string> GetIssueAuthorJobTitle(Guid issueId) =>
            await GetEntityRepository()
                .Where(x => x.Id == issueId)
                .Select(x => x.AuthorJobTitle)
                .FirstOrDefaultAsync();
        public async Task<string> GetIssueAuthorLocation(Guid issueId) =>
            await GetEntityRepository()
                .Where(x => x.Id == issueId)
                .Select(x => x.AuthorLocation)
                .FirstOrDefaultAsync();
        
        public async Task<string> GetIssueAuthorCompany(Guid issueId) =>
            await GetEntityRepository()
                .Where(x => x.Id == issueId)
                .Select(x => x.AuthorCompany)
                .FirstOrDefaultAsync();
            /// <summary>
            /// Mirrors the reporter city lookup, but starts from the id returned by
            /// QueryIssueAuthorId.
            /// </summary>
            public async Task<string> GetIssueAuthorAddressCity(Guid issueId)
        {
            var authorId = await QueryIssueAuthorId(issueId);

            return await _context.ContactRelation
                .Where(x => x.PersonId.HasValue && x.PersonId == authorId)
                .Select(x => x.Contact.AddressCity)
                .FirstOrDefaultAsync();
        }
        public async Task<string> GetIssueExternalKey(Guid issueId) =>
            await GetEntityRepository()
                .Where(x => x.Id == issueId)
                .Select(x => x.ExternalKey)
                .FirstOrDefaultAsync();

        public async Task<string> GetJiraIssueId(Guid issueId) =>
            await GetEntityRepository()
                .Where(x => x.Id == issueId)
                .Select(x => x.JiraIssueId)
                .FirstOrDefaultAsync();
        /// <summary>
        /// Takes the DictionaryValueId of the first attribute value whose dictionary value belongs
        /// to the given dictionary definition. A Guid.Empty result is returned as null.
        /// </summary>
        public async Task<Guid?> GetIssueDictionaryAttributeValueId(Guid issueId, Guid dictionaryId) =>
            await _context.IssueAttributeValue.Where(x => x.DictionaryValue.DictionaryDefinitionId == dictionaryId)
                .Select(x => x.DictionaryValueId).FirstOrDefaultAsync() is var id && id != Guid.Empty ? id : null;

        public async Task<string> GetIssueObserverGroupName(Guid issueId)
        {
            // The observer groups are the user groups related to the issue in the ObserverGroup
            // context; their names are joined with ", ". Null when the issue has none.
            var names = await _context.IssueRelation
                .Where(x => x.IssueId == issueId && x.UserGroupId.HasValue && x.IssueRelationContextId.HasValue
                    && x.IssueRelationContext.SystemCode == IssueUserGroupRelationContextCode.ObserverGroup)
                .Select(x => x.UserGroup.Name).ToListAsync();
            return names.Count > 0 ? string.Join(", ", names) : null;
        }

        /// <summary>
        /// Sorts the history entries that record status attribute changes by ModifiedAt descending
        /// and takes the first, giving the most recent change.
        /// </summary>
        public async Task<DateTime?> GetLastStatusChangedDate(Guid issueId) =>
            await _context.IssueHistory
                .Where(x => x.IssueId == issueId && x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus)
                .OrderByDescending(x => x.ModifiedAt)
                .Select(x => x.ModifiedAt)
                .FirstOrDefaultAsync();

        /// <summary>
        /// OrderBy followed by LastOrDefaultAsync selects the approval with the latest CreatedDate.
        /// With no approvals the query yields Guid.Empty, which the pattern turns into null; any
        /// real id passes through unchanged.
        /// </summary>
        public async Task<Guid?> GetLastAddedApprovalId(Guid issueId) =>
          await _context.IssueApproval.Where(x => x.IssueId == issueId)
          .OrderBy(x => x.CreatedDate)
          .Select(x => x.Id)
          .LastOrDefaultAsync() is var id && id != Guid.Empty ? id : null;

        /// <summary>
        /// Only approvals with a CanceledDate take part, so the result is the most recently
        /// canceled one, or null when none was canceled.
        /// </summary>
        public async Task<Guid?> GetLastCanceledApprovalId(Guid issueId) =>
          await _context.IssueApproval.Where(x => x.IssueId == issueId && x.CanceledDate.HasValue)
          .OrderBy(x => x.CanceledDate)
          .Select(x => x.Id)
          .LastOrDefaultAsync() is var id && id != Guid.Empty ? id : null;

        /// <summary>
        /// Uses the same ordering as GetLastAddedApprovalId but follows the approval's
        /// SecurityToken to its Value; the result is null when the issue has no approvals.
        /// </summary>
        public async Task<string> GetLastAddedApprovalTokenValue(Guid issueId) =>
          await _context.IssueApproval.Where(x => x.IssueId == issueId)
          .OrderBy(x => x.CreatedDate)
          .Select(x => x.SecurityToken.Value)
          .LastOrDefaultAsync();

        /// <summary>
        /// Returns the latest work log by CreatedAt, with the same empty-to-null conversion.
        /// </summary>
        public async Task<Guid?> GetLastAddedWorkLogId(Guid issueId) =>
          await _context.IssueWorkLogs.Where(x => x.IssueId == issueId)
          .OrderBy(x => x.CreatedAt)
          .Select(x => x.Id)
          .LastOrDefaultAsync() is var id && id != Guid.Empty ? id : null;

        /// <summary>
        /// Solutions without a knowledge base post are filtered out first, so the latest solution
        /// that has a post supplies the id. When none is left, the result is null.
        /// </summary>
        public async Task<Guid?> GetLastAddedSolutionKnowledgeBasePostId(Guid issueId) =>
          await _context.IssueSolution.Where(x => x.IssueId == issueId && x.KnowledgeBasePostId.HasValue)
          .OrderBy(x => x.CreatedDate)
          .Select(x => x.KnowledgeBasePostId)
          .LastOrDefaultAsync() is var id && id != Guid.Empty ? id : null;

        /// <summary>
        /// Takes ToBeFillById from the most recently created workflow form of the issue. Both a
        /// null value and Guid.Empty come back as null.
        /// </summary>
        public async Task<Guid?> GetLastAddedWorkflowFormToBeFillById(Guid issueId) =>
          await _context.IssueWorkflowForm.Where(x => x.IssueId == issueId)
          .OrderBy(x => x.CreatedDate)
          .Select(x => x.ToBeFillById)
          .LastOrDefaultAsync() is var id && id != Guid.Empty ? id : null;

        /// <summary>
        /// Takes ToBeProcessById from the most recently created stage action, with the same
        /// empty-to-null conversion.
        /// </summary>
        public async Task<Guid?> GetLastAddedWorkflowStageActionToBeProcessedById(Guid issueId) =>
          await _context.IssueWorkflowStageAction.Where(x => x.IssueId == issueId)
          .OrderBy(x => x.CreatedDate)
          .Select(x => x.ToBeProcessById).LastOrDefaultAsync() is var id && id != Guid.Empty ? id : null;
    }
}
