/*
 * Repository queries for issues, all run through the shared _context: small lookups for attribute
 * definitions, person names and an issue's author or reporter, existence checks on parent and
 * child relations and on a resolution SLA, a batched copy of email ids into thread ids, and two
 * report projections over issues filtered by category and date. The read-only checks and reports
 * use AsNoTracking and build their rows inside the database query, so no entities are loaded.
 */
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Internal;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Core.Services;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.CMDB;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.Protocol;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Linq;
using System.Linq.Dynamic.Core.Tokenizer;
using System.Reflection.Emit;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using LinqKit;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {
        /// <summary>
        /// Takes the first definition whose system attribute code matches; there is no ordering, so
        /// if several share a code the one returned is not fixed.
        /// </summary>
        async Task<Guid?> QueryAttributeDefinitionId(Guid code) =>
        await _context.AttributeDefinition
            .Where(x => x.SystemAttributeCode == code)
            .Select(x => x.Id)
            .FirstOrDefaultAsync();

        async Task<string?> QueryGetPersonFullName(Guid? id)
        {
            // A missing id returns null without touching the database.
            if (!id.HasValue)
                return null;

            // When no person matches, p is null and both names stay null, so the method returns an
            // empty string rather than null.
            PersonEF? p = await this._context.Person
                .Where(x => x.Id == id)
                .FirstOrDefaultAsync();

            string? fName = p?.FirstName;
            string? lName = p?.LastName;

            StringBuilder authorName = new();

            // The space is added only before a last name: "Ann" with no last name gives "Ann",
            // while no first name and "Lee" gives " Lee".
            if (fName is not null)
            {
                authorName.Append($"{fName}");
            }

            if (lName is not null)
            {
                authorName.Append($" {lName}");
            }
            return authorName.ToString();
        }


        /// <summary>
        /// Yields the issue's AuthorId, or the default value when no issue has this id.
        /// </summary>
        async Task<Guid?> QueryIssueAuthorId(Guid issueId) =>
         await _context.Issue
            .Where(x => x.Id == issueId)
            .Select(x => x.AuthorId)
            .FirstOrDefaultAsync();

        /// <summary>
        /// Same lookup as the author query but reads ReporterId.
        /// </summary>
        async Task<Guid?> QueryIssueReporterId(Guid issueId) =>
         await _context.Issue
            .Where(x => x.Id == issueId)
            .Select(x => x.ReporterId)
            .FirstOrDefaultAsync();


        /// <summary>
        /// Synchronous check that applies the shared SLA predicate to this one issue in the
        /// database; false when the issue does not exist.
        /// </summary>
        public bool HasSLAInResolution(Guid issueId) =>
            _context.Issue
                    .AsNoTracking()
                    .Where(x => x.Id == issueId)
                    .Any(IssueExpressionHelper.HasSLAInResolution());

        /// <summary>
        /// Looks at relation rows where this issue is the parent; a child counts as open while its
        /// ClosedDate is null.
        /// </summary>
        public async Task<bool> HasAnyOpenChildIssue(Guid issueId) =>
            await _context.IssueRelation
                          .AnyAsync(r => r.IssueId.HasValue
                                           && !r.Issue.ClosedDate.HasValue
                                           && r.ParentIssueId == issueId);

        /// <summary>
        /// Same direction as the open-child check, but matches children that have a ClosedDate.
        /// </summary>
        public async Task<bool> HasAnyClosedChildIssue(Guid issueId) =>
            await _context.IssueRelation
                          .AnyAsync(r => r.IssueId.HasValue
                                           && r.Issue.ClosedDate.HasValue
                                           && r.ParentIssueId == issueId);

        /// <summary>
        /// Reverse direction: rows where this issue is the child, testing whether the parent is
        /// still open.
        /// </summary>
        public async Task<bool> HasAnyOpenParentIssue(Guid issueId) =>
            await _context.IssueRelation
                          .AnyAsync(r => r.ParentIssueId.HasValue
                                           && !r.ParentIssue.ClosedDate.HasValue
                                           && r.IssueId == issueId);

        /// <summary>
        /// Child-side check matching parents that have a ClosedDate.
        /// </summary>
        public async Task<bool> HasAnyClosedParentIssue(Guid issueId) =>
            await _context.IssueRelation
                          .AnyAsync(r => r.ParentIssueId.HasValue
                                           && r.ParentIssue.ClosedDate.HasValue
                                           && r.IssueId == issueId);

        /// <summary>
        /// Copies EmailId into EmailThreadId for every issue that has an email but no thread id, in
        /// batches of 1000.
        /// </summary>
        public async Task UpdateEmptyEmailThreads()
        {
            // The loop ends because each update sets EmailThreadId, so the updated rows no longer
            // match the filter and the next batch holds only the rest.
            while (true)
            {
                List<Guid> ids = await _context.Issue.Where(x => x.EmailThreadId == null && x.EmailId != null).OrderBy(x => x.Id).Select(x => x.Id)
                    .Take(1000).ToListAsync();

                // An empty batch means no issue is left to fill.
                if (ids.Count == 0)
                {
                    break;
                }

                // ExecuteUpdateAsync sends one set-based UPDATE for the batch without loading or
                // tracking entities, so changes tracked earlier in the context are not touched.
                await _context.Issue.Where(x => ids.Contains(x.Id)).ExecuteUpdateAsync(setters =>
                {
                    setters.SetProperty(x => x.EmailThreadId, x => x.EmailId);
                });
            }
        }

        /// <summary>
        /// Returns null both when the key is absent and when the stored value is null.
        /// </summary>
        string? getValue(Dictionary<string, string?> dict, string key) =>
            dict.TryGetValue(key, out var val) ? val : null;

        /// <summary>
        /// Issues of the given categories created in the period, with their SLA remaining times,
        /// priority, assignees and last comment.
        /// </summary>
        public async Task<List<ELRENOEnovaReportItem>> GetELRENOEvenovaReportData(
            DateTime dateFrom,
            DateTime dateTo,
            List<Guid> categoryIds)
        {
            // Fetched once before the query so the context id enters the SQL as a fixed parameter.
            var assigneeContextId = await GetIssueAssigneeRelationContextId();

            // Both date bounds are inclusive. Priority and category names use the text of the
            // entry with the lowest language code, or NameOld when there is none. The assignee is
            // the first relation with the assignee context and a person, and the last comment is
            // the newest by creation date. Each remaining time is the first SLA row with the
            // matching action, or the default when there is none.
            return await _context.Issue
                .AsNoTracking()
                .Where(x => !x.IsTemplate && x.RemovedDate == null)
                .Where(x => x.IssueCategoryId != null && categoryIds.Contains(x.IssueCategoryId.Value))
                .Where(x => x.CreatedDate >= dateFrom && x.CreatedDate <= dateTo)
                .OrderBy(x => x.CreatedDate)
                .Select(x => new ELRENOEnovaReportItem
                {
                    Number = x.Number,
                    CreatedDate = x.CreatedDate,
                    ClosedDate = x.ClosedDate,
                    StatusSystemCode = x.IssueStatusId != null ? x.IssueStatus.SystemStatusCode : null,
                    PriorityName = x.IssuePriorityId != null ? x.IssuePriority.Name.Entries.OrderBy(e => e.LanguageCode).Select(e => e.Text).FirstOrDefault() ?? x.IssuePriority.NameOld : null,
                    OrganizationaStructureId = x.ReporterOrganizationalStructureId,
                    AssigneePerson = x.IssueRelationIssue
                        .Where(r => r.IssueRelationContextId == assigneeContextId && r.PersonId != null)
                        .Select(r => r.Person.FirstName + " " + r.Person.LastName)
                        .FirstOrDefault(),
                    LastComment = x.IssueComment.OrderByDescending(c => c.CreatedDate).Select(c => c.ContentPlainText).FirstOrDefault(),
                    RemainingTimeResponse = x.IssueSLA.Where(s => s.SLADefinition.SLAAction == Pelbefen.Shared.SLADefinitionAction.Response).Select(s => s.RemainingTime).FirstOrDefault(),
                    RemainingTimeResolution = x.IssueSLA.Where(s => s.SLADefinition.SLAAction == Pelbefen.Shared.SLADefinitionAction.Resolution).Select(s => s.RemainingTime).FirstOrDefault(),
                })
                .ToListAsync();
        }

        /// <summary>
        /// Issues of the given categories closed in the period, for the security incident register;
        /// with ouIds, only those reported from these organizational structures.
        /// </summary>
        public async Task<List<ELRENOSecurityIncidentItem>> GetELRENOSecurityIncidentReportData(
            DateTime dateFrom,
            DateTime dateTo,
            List<Guid> categoryIds,
            List<Guid> ouIds)
        {
            // Filters on ClosedDate with inclusive bounds, so issues that are still open never
            // satisfy the comparison and are left out.
            var query = _context.Issue
                .AsNoTracking()
                .Where(x => !x.IsTemplate && x.RemovedDate == null)
                .Where(x => x.IssueCategoryId != null && categoryIds.Contains(x.IssueCategoryId.Value))
                .Where(x => x.ClosedDate >= dateFrom && x.ClosedDate <= dateTo);

            // A null or empty ouIds list applies no organizational filter; otherwise issues
            // without a reporter structure are excluded.
            if (ouIds?.Any() == true)
            {
                query = query.Where(x => x.ReporterOrganizationalStructureId != null && ouIds.Contains(x.ReporterOrganizationalStructureId.Value));
            }

            // Sorted by creation date even though the period is selected by closing date.
            return await query
                .OrderBy(x => x.CreatedDate)
                .Select(x => new ELRENOSecurityIncidentItem
                {
                    Number = x.Number,
                    Description = x.DescriptionPlainText,
                    ReporterOrganizationalStructureId = x.ReporterOrganizationalStructureId,
                    ReporterLocation = x.ReporterLocation,
                    CreatedDate = x.CreatedDate,
                    ClosedDate = x.ClosedDate,
                    StatusSystemCode = x.IssueStatusId != null ? x.IssueStatus.SystemStatusCode : null,
                    AssigneeGroup = x.AssigneeGroupId != null ? x.AssigneeGroup.Name : null,
                    IncidentCategory = x.IssueCategory.Name.Entries.OrderBy(e => e.LanguageCode).Select(e => e.Text).FirstOrDefault() ?? x.IssueCategory.NameOld,
                    LastComment = x.IssueComment.OrderByDescending(c => c.CreatedDate).Select(c => c.ContentPlainText).FirstOrDefault(),
                })
                .ToListAsync();
        }

        /// <summary>
        /// Exposes the underlying issue set directly, so callers can build their own queries on the
        /// same context.
        /// </summary>
        public DbSet<IssueEF> EFContext => _context.Issue;
    }
}
