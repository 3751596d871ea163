/*
 * Reads the issue change log for four uses: a paged, filterable grid for one issue with localized
 * titles and authors; a flat protocol list for several issues; time-window queries that replay
 * status, assignee and closed-date changes; and lookups of the latest change or author. Almost
 * every query takes an entry's moment from the first of its created, modified and removed stamps
 * that is set and later than MinValue. The same expression appears in SQL filters and sorts, in
 * the grid's filter and sort providers, and in memory through HistoryDate. The time-based methods
 * convert their input bounds to local time before comparing them with these stamps.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.Protocol;
using Pelbefen.Web.DTO.HelpDesk.IssueHistory;

namespace Pelbefen.DataAccess.Core.Repositories
{
    /// <summary>
    /// Change log of issues: one row per changed attribute, stamped with DateTime.Now (local time)
    /// in the created, removed or modified pair depending on the kind of change.
    /// </summary>
    public class IssueHistoryDAORepository(EntityContext context, IMapper mapper)
        : CRUDDAORepository<IssueHistory, IssueHistoryEF>(context, mapper)
    {
        /// <summary>
        /// Every query in this repository starts from this set, and so does the base CRUD class.
        /// </summary>
        protected override DbSet<IssueHistoryEF> GetEntityRepository()
        {
            return _context.IssueHistory;
        }

        /// <summary>
        /// One history row reduced to what the time aggregations replay. HistoryDate is the first
        /// stamp that is set and not MinValue: created, then modified, then removed.
        /// </summary>
        public class IssueHistoryForAggregation
        {
            public Guid Id { get; set; }
            public Guid IssueId { get; set; }
            /// <summary>
            /// This is the system code of the changed attribute. It is null for attributes that
            /// have no system code.
            /// </summary>
            public Guid? SystemAttributeCode { get; set; }
            public Guid? OldValueId { get; set; }
            public Guid? NewValueId { get; set; }
            public string OldValueText { get; set; }
            public string NewValueText { get; set; }
            public DateTime? CreatedDate { get; set; }
            public DateTime? RemovedDate { get; set; }
            public DateTime? ModifiedAt { get; set; }
            /// <summary>
            /// Nullable comparisons treat null as not greater, so an unset stamp falls through to
            /// the next one. For example, CreatedDate null and ModifiedAt 10:00 gives 10:00. When
            /// all three are null, the result is null, and LINQ ordering puts such rows first.
            /// </summary>
            public DateTime? HistoryDate => CreatedDate > DateTime.MinValue ? CreatedDate : ModifiedAt > DateTime.MinValue ? ModifiedAt : RemovedDate;
        }

        /// <summary>
        /// History of one issue for the inline grid; grid filters and sorts on the row's Date,
        /// Author, Title and Subtitle work on the columns they are built from.
        /// </summary>
        public async Task<DataAccessResult<IssueHistoryInlineDto>> GetAllForIssueInline(Guid issueId, DataQuery dataQuery)
        {
            // This one filtered query feeds both the page of rows and the total count. Both
            // therefore cover the same issue.
            var q = GetEntityRepository().Where(x => x.IssueId == issueId);
            GetDataFilterBuilder().BuildAndApply(dataQuery.DataSourceRequest);

            // The language is read once, so the projection, the dictionary translations and the
            // label lookup all use the same value.
            var language = _context.UserLanguage;
            // The change type is decided first by which user id is set (creator, then remover,
            // then modifier) and then by which stamp is set. A row with RemovedById set and no
            // CreatedById is a Delete, and a row with nothing set is a Create. The author is the
            // display name, or "First Last" when the display name is null or empty.
            var entities = await q.ApplyDataQuery(dataQuery).Select(x => new IssueHistoryInlineDto
            {
                Id = x.Id,
                Type = x.CreatedById != null ? (int)AttributeChangeType.Create
                    : x.RemovedById != null ? (int)AttributeChangeType.Delete
                    : x.ModifiedById != null ? (int)AttributeChangeType.Update
                    : x.RemovedDate != null ? (int)AttributeChangeType.Delete
                    : x.ModifiedAt != null ? (int)AttributeChangeType.Update
                    : (int)AttributeChangeType.Create,
                Title = x.AttributeDefinition.Label.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault() ?? x.AttributeDefinition.Name,
                Subtitle = x.AttributeDefinition.Name,
                OldValueText = x.OldValueText,
                NewValueText = x.NewValueText,
                OldValueId = x.OldValueId,
                NewValueId = x.NewValueId,
                Date = x.CreatedDate > DateTime.MinValue ? x.CreatedDate : x.ModifiedAt > DateTime.MinValue ? x.ModifiedAt : x.RemovedDate,
                Author = x.CreatedBy != null ? (x.CreatedBy.Person.DisplayName != null && x.CreatedBy.Person.DisplayName != "" ? x.CreatedBy.Person.DisplayName : x.CreatedBy.Person.FirstName + " " + x.CreatedBy.Person.LastName)
                    : x.RemovedBy != null ? (x.RemovedBy.Person.DisplayName != null && x.RemovedBy.Person.DisplayName != "" ? x.RemovedBy.Person.DisplayName : x.RemovedBy.Person.FirstName + " " + x.RemovedBy.Person.LastName)
                    : x.ModifiedBy != null ? (x.ModifiedBy.Person.DisplayName != null && x.ModifiedBy.Person.DisplayName != "" ? x.ModifiedBy.Person.DisplayName : x.ModifiedBy.Person.FirstName + " " + x.ModifiedBy.Person.LastName)
                    : null,
                SystemAttributeCode = x.AttributeDefinition.SystemAttributeCode,
                RuleDefinitionId = x.RuleDefinitionId,
                RuleDefinitionName = x.RuleDefinitionName,
            }).ToListAsync();

            // This runs after the page is loaded, so only the ids on the current page are looked
            // up.
            await FillTranslatedValues(entities, language);

            var result = new DataAccessResult<IssueHistoryInlineDto>(entities);

            // The total counts every matching row of the issue, without paging.
            var count = await q.ApplyFilter(dataQuery.DataSourceRequest?.Filters).CountAsync();
            // A request without DataSourceRequest is reported as page 1. Its page size equals the
            // total count, so it appears as one page holding every row.
            result.SetPage(dataQuery.DataSourceRequest?.Page ?? 1);
            result.SetPageSize(dataQuery.DataSourceRequest?.PageSize ?? count);
            result.SetTotalCount(count);

            return result;
        }

        /// <summary>
        /// For values that point at a translated dictionary of issues (status, priority, impact,
        /// urgency, type, category) the name in the user's language; other rows keep null.
        /// </summary>
        private async Task FillTranslatedValues(List<IssueHistoryInlineDto> items, LanguageCode language)
        {
            // Collects the distinct old and new value ids of the rows with the given system code.
            // For example, status rows A→B and B→C give ids A, B and C. When no ids are found, it
            // returns an empty dictionary without querying the database.
            async Task<Dictionary<Guid, string>> Names<TEntity>(IQueryable<TEntity> set, Guid systemAttributeCode, Func<IQueryable<TEntity>, List<Guid>, Task<Dictionary<Guid, string>>> load)
            {
                var ids = items.Where(x => x.SystemAttributeCode == systemAttributeCode)
                    .SelectMany(x => new[] { x.OldValueId, x.NewValueId })
                    .Where(x => x.HasValue).Select(x => x!.Value).Distinct().ToList();
                return ids.Count == 0 ? new Dictionary<Guid, string>() : await load(set, ids);
            }

            // The six lookups are awaited one after another, because a single EF Core context does
            // not run queries concurrently. An id whose name has no entry in the language stays in
            // the dictionary with a null text.
            var names = new Dictionary<Guid, Dictionary<Guid, string>>
            {
                [SystemAttributeCode.IssueStatus] = await Names(_context.IssueStatus, SystemAttributeCode.IssueStatus,
                    (s, ids) => s.Where(x => ids.Contains(x.Id)).Select(x => new { x.Id, Text = x.Name.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault() }).ToDictionaryAsync(x => x.Id, x => x.Text)),
                [SystemAttributeCode.IssuePriority] = await Names(_context.IssuePriority, SystemAttributeCode.IssuePriority,
                    (s, ids) => s.Where(x => ids.Contains(x.Id)).Select(x => new { x.Id, Text = x.Name.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault() }).ToDictionaryAsync(x => x.Id, x => x.Text)),
                [SystemAttributeCode.IssueImpact] = await Names(_context.IssueImpact, SystemAttributeCode.IssueImpact,
                    (s, ids) => s.Where(x => ids.Contains(x.Id)).Select(x => new { x.Id, Text = x.Name.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault() }).ToDictionaryAsync(x => x.Id, x => x.Text)),
                [SystemAttributeCode.IssueUrgency] = await Names(_context.IssueUrgency, SystemAttributeCode.IssueUrgency,
                    (s, ids) => s.Where(x => ids.Contains(x.Id)).Select(x => new { x.Id, Text = x.Name.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault() }).ToDictionaryAsync(x => x.Id, x => x.Text)),
                [SystemAttributeCode.IssueType] = await Names(_context.IssueType, SystemAttributeCode.IssueType,
                    (s, ids) => s.Where(x => ids.Contains(x.Id)).Select(x => new { x.Id, Text = x.Name.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault() }).ToDictionaryAsync(x => x.Id, x => x.Text)),
                [SystemAttributeCode.IssueCategory] = await Names(_context.IssueCategory, SystemAttributeCode.IssueCategory,
                    (s, ids) => s.Where(x => ids.Contains(x.Id)).Select(x => new { x.Id, Text = x.Name.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault() }).ToDictionaryAsync(x => x.Id, x => x.Text)),
            };

            foreach (var item in items)
            {
                // Rows with no system code, or with a code outside the six dictionaries, keep null
                // translations.
                if (item.SystemAttributeCode is not Guid code || !names.TryGetValue(code, out var byId))
                    continue;

                // An id that was not found leaves the translated text null. An id that was found
                // but has no translation sets it to null.
                if (item.OldValueId is Guid oldId && byId.TryGetValue(oldId, out var oldName))
                    item.OldValueTextTranslated = oldName;
                if (item.NewValueId is Guid newId && byId.TryGetValue(newId, out var newName))
                    item.NewValueTextTranslated = newName;
            }
        }

        /// <summary>
        /// Returns every history row of the given issues in database order, with no paging. An
        /// empty id list gives an empty result. Names here are always "First Last", ignoring the
        /// display name. AttributeLabel stays null when there is no label in the language, while
        /// Title falls back to the attribute Name.
        /// </summary>
        public Task<List<IssueHistoryProtocolDto>> GetHistoryProtocolList(List<Guid> issueIds)
        {
            var language = _context.UserLanguage;
            return GetEntityRepository()
                .AsNoTracking()
                .Where(x => issueIds.Contains(x.IssueId))
                .Select(x => new IssueHistoryProtocolDto
                {
                    Id = x.Id,
                    IssueId = x.IssueId,
                    OldValueText = x.OldValueText,
                    NewValueText = x.NewValueText,
                    CreatedDate = x.CreatedDate,
                    RemovedDate = x.RemovedDate,
                    ModifiedAt = x.ModifiedAt,
                    CreatedById = x.CreatedById,
                    RemovedById = x.RemovedById,
                    ModifiedById = x.ModifiedById,
                    CreatedByFullName = x.CreatedBy != null ? x.CreatedBy.Person.FirstName + " " + x.CreatedBy.Person.LastName : null,
                    RemovedByFullName = x.RemovedBy != null ? x.RemovedBy.Person.FirstName + " " + x.RemovedBy.Person.LastName : null,
                    ModifiedByFullName = x.ModifiedBy != null ? x.ModifiedBy.Person.FirstName + " " + x.ModifiedBy.Person.LastName : null,
                    AttributeLabel = x.AttributeDefinition.Label.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault(),
                    AttributeName = x.AttributeDefinition.Name,
                    Title = x.AttributeDefinition.Label.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault() ?? x.AttributeDefinition.Name,
                    Subtitle = x.AttributeDefinition.Name,
                })
                .ToListAsync();
        }

        /// <summary>
        /// Assignee group, assignee person and closed-date changes made in the window
        /// (startDate, endDate] on issues created after createdAfter, oldest first.
        /// </summary>
        public Task<List<IssueHistoryForAggregation>> GetAllIssueHistoryForAggregationTime(DateTime createdAfter, DateTime startDate, DateTime endDate)
        {
            // Returns rows for three codes: assignee group, assignee person and closed date.
            return GetForAggregation(createdAfter, startDate, endDate,
                SystemAttributeCode.IssueAssigneeGroup, SystemAttributeCode.IssueAssigneePerson, SystemAttributeCode.IssueClosedDate);
        }

        /// <summary>
        /// Status and closed-date changes made in the window (startDate, endDate] on issues created
        /// after createdAfter, oldest first.
        /// </summary>
        public Task<List<IssueHistoryForAggregation>> GetAllIssueHistoryForIssueStatusAggregationTime(DateTime createdAfter, DateTime startDate, DateTime endDate)
        {
            // Returns rows for two codes: status and closed date.
            return GetForAggregation(createdAfter, startDate, endDate,
                SystemAttributeCode.IssueStatus, SystemAttributeCode.IssueClosedDate);
        }

        /// <summary>
        /// Matches rows on the issue's creation date, the given system codes, and a window that is
        /// open at the start and closed at the end. The window is checked against each of the three
        /// stamps separately.
        /// </summary>
        private async Task<List<IssueHistoryForAggregation>> GetForAggregation(DateTime createdAfter, DateTime startDate, DateTime endDate, params Guid[] systemAttributeCodes)
        {
            // History stamps are written in local time, so the bounds are compared in local time.
            var localCreatedAfter = createdAfter.ToLocalTime();
            // DateTime.ToLocalTime treats Unspecified values as UTC and leaves Local values
            // unchanged.
            var localStartDate = startDate.ToLocalTime();
            var localEndDate = endDate.ToLocalTime();
            // The codes are cast to nullable so that Contains matches the nullable
            // SystemAttributeCode column.
            var codes = systemAttributeCodes.Cast<Guid?>().ToList();

            // A row qualifies when any one of its stamps lies in the window. A row created before
            // startDate but modified inside the window is returned, and it is still sorted by its
            // earlier created date.
            var records = await GetEntityRepository()
                .AsNoTracking()
                .Where(x => x.Issue.CreatedDate > localCreatedAfter)
                .Where(x => codes.Contains(x.AttributeDefinition.SystemAttributeCode))
                .Where(x => (x.CreatedDate > localStartDate && x.CreatedDate <= localEndDate)
                    || (x.ModifiedAt > localStartDate && x.ModifiedAt <= localEndDate)
                    || (x.RemovedDate > localStartDate && x.RemovedDate <= localEndDate))
                .Select(x => new IssueHistoryForAggregation
                {
                    Id = x.Id,
                    IssueId = x.IssueId,
                    SystemAttributeCode = x.AttributeDefinition.SystemAttributeCode,
                    OldValueId = x.OldValueId,
                    NewValueId = x.NewValueId,
                    OldValueText = x.OldValueText,
                    NewValueText = x.NewValueText,
                    CreatedDate = x.CreatedDate,
                    RemovedDate = x.RemovedDate,
                    ModifiedAt = x.ModifiedAt,
                })
                .ToListAsync();

            // HistoryDate is a C# property that the query provider cannot translate, so the sort
            // happens in memory after loading.
            return records.OrderBy(x => x.HistoryDate).ToList();
        }

        /// <summary>
        /// The assignee group the issue had at the given time: the new value of the latest group
        /// change made up to then, or null when there was none or the group was cleared.
        /// </summary>
        public async Task<Guid?> GetLastAssignedToIssueAssigneeGroupId(Guid issueId, DateTime beforeDate)
        {
            // The new value of the latest group change is returned. It is null when the group was
            // cleared.
            var last = await LastChangeBefore(issueId, SystemAttributeCode.IssueAssigneeGroup, beforeDate);
            return last?.NewValueId;
        }

        /// <summary>
        /// The status the issue had at the given time, or null when no status change was made up
        /// to then.
        /// </summary>
        public async Task<Guid?> GetLastAssignedToIssueStatusId(Guid issueId, DateTime beforeDate)
        {
            // The status the issue had at that time is the new value of the latest status change
            // before it.
            var last = await LastChangeBefore(issueId, SystemAttributeCode.IssueStatus, beforeDate);
            return last?.NewValueId;
        }

        /// <summary>
        /// The filter repeats the HistoryDate expression in SQL and includes changes made exactly
        /// at beforeDate. Rows whose resolved date is null fail the comparison and are left out.
        /// OrderBy is stable, so among equal dates the last row in database order wins.
        /// </summary>
        private async Task<IssueHistoryForAggregation?> LastChangeBefore(Guid issueId, Guid systemAttributeCode, DateTime beforeDate)
        {
            var localBefore = beforeDate.ToLocalTime();
            var records = await GetEntityRepository()
                .AsNoTracking()
                .Where(x => x.IssueId == issueId && x.AttributeDefinition.SystemAttributeCode == systemAttributeCode)
                .Where(x => (x.CreatedDate > DateTime.MinValue ? x.CreatedDate : x.ModifiedAt > DateTime.MinValue ? x.ModifiedAt : x.RemovedDate) <= localBefore)
                .Select(x => new IssueHistoryForAggregation
                {
                    Id = x.Id,
                    IssueId = x.IssueId,
                    SystemAttributeCode = x.AttributeDefinition.SystemAttributeCode,
                    OldValueId = x.OldValueId,
                    NewValueId = x.NewValueId,
                    CreatedDate = x.CreatedDate,
                    RemovedDate = x.RemovedDate,
                    ModifiedAt = x.ModifiedAt,
                })
                .ToListAsync();

            return records.OrderBy(x => x.HistoryDate).LastOrDefault();
        }

        /// <summary>
        /// The persons assigned to the issue at the given time, found by replaying the assignee
        /// person additions and removals made up to then.
        /// </summary>
        public async Task<List<Guid?>> GetAllAssignedToIssueAssigneePersonId(Guid issueId, DateTime beforeDate)
        {
            // The time bound is converted to local time to match the stamps, the same as in the
            // aggregation queries.
            var localBefore = beforeDate.ToLocalTime();
            var records = await GetEntityRepository()
                .AsNoTracking()
                .Where(x => x.IssueId == issueId && x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueAssigneePerson)
                .Where(x => (x.CreatedDate > DateTime.MinValue ? x.CreatedDate : x.ModifiedAt > DateTime.MinValue ? x.ModifiedAt : x.RemovedDate) <= localBefore)
                .Select(x => new IssueHistoryForAggregation
                {
                    Id = x.Id,
                    OldValueId = x.OldValueId,
                    NewValueId = x.NewValueId,
                    CreatedDate = x.CreatedDate,
                    RemovedDate = x.RemovedDate,
                    ModifiedAt = x.ModifiedAt,
                })
                .ToListAsync();

            // Each row first removes its old person and then adds its new one, without duplicates.
            // For example, add P1, add P2, then remove P1 gives [P2]. A following change P2→P3
            // gives [P3].
            var assigned = new List<Guid?>();
            foreach (var record in records.OrderBy(x => x.HistoryDate))
            {
                if (record.OldValueId != null)
                    assigned.Remove(record.OldValueId);
                if (record.NewValueId != null && !assigned.Contains(record.NewValueId))
                    assigned.Add(record.NewValueId);
            }

            return assigned;
        }

        /// <summary>
        /// Name of the person who made the latest change of the issue, optionally of one system
        /// attribute; an empty string when there is no such change or it was made without a user.
        /// </summary>
        public async Task<string> GetLastHistryEntryAuthorName(Guid issueId, Guid? systemAttributeCode = null)
        {
            // Without a system code, changes of every attribute count.
            var query = GetEntityRepository().AsNoTracking().Where(x => x.IssueId == issueId);
            if (systemAttributeCode.HasValue)
            {
                query = query.Where(x => x.AttributeDefinition.SystemAttributeCode == systemAttributeCode);
            }

            // The order uses the same coalesced stamp, so the first row is the latest change by
            // its resolved date.
            var last = await query
                .OrderByDescending(x => x.CreatedDate > DateTime.MinValue ? x.CreatedDate : x.ModifiedAt > DateTime.MinValue ? x.ModifiedAt : x.RemovedDate)
                .Select(x => new
                {
                    DisplayName = x.CreatedBy != null ? x.CreatedBy.Person.DisplayName : x.RemovedBy != null ? x.RemovedBy.Person.DisplayName : x.ModifiedBy != null ? x.ModifiedBy.Person.DisplayName : null,
                    FirstName = x.CreatedBy != null ? x.CreatedBy.Person.FirstName : x.RemovedBy != null ? x.RemovedBy.Person.FirstName : x.ModifiedBy != null ? x.ModifiedBy.Person.FirstName : null,
                    LastName = x.CreatedBy != null ? x.CreatedBy.Person.LastName : x.RemovedBy != null ? x.RemovedBy.Person.LastName : x.ModifiedBy != null ? x.ModifiedBy.Person.LastName : null,
                })
                .FirstOrDefaultAsync();

            if (last == null)
                return string.Empty;

            // Null name parts interpolate as empty strings. For example, FirstName "Ana" with
            // LastName null gives "Ana " and then "Ana" after Trim. A change with no user gives an
            // empty string.
            return !string.IsNullOrEmpty(last.DisplayName) ? last.DisplayName : $"{last.FirstName} {last.LastName}".Trim();
        }

        /// <summary>
        /// Person who made the latest change (by modification time) of the given attribute: null
        /// when the attribute was never changed, Guid.Empty when the change was made without a
        /// user.
        /// </summary>
        public async Task<Guid?> GetLastIssueHistoryEntryModifiedByPersonIdForSystemAttributeCode(Guid issueId, Guid systemAttributeCode)
        {
            // Only ModifiedAt decides which change is latest. The creation and removal stamps play
            // no part here.
            var last = await GetEntityRepository()
                .AsNoTracking()
                .Where(x => x.IssueId == issueId && x.AttributeDefinition.SystemAttributeCode == systemAttributeCode)
                .OrderByDescending(x => x.ModifiedAt)
                .Select(x => new { PersonId = x.ModifiedBy != null ? (Guid?)x.ModifiedBy.PersonId : null })
                .FirstOrDefaultAsync();

            if (last == null)
                return null;

            // A found change that has no ModifiedBy returns Guid.Empty. This keeps "changed
            // without a user" apart from "never changed".
            return last.PersonId ?? Guid.Empty;
        }

        /// <summary>
        /// The status the issue had before its latest status change, or null.
        /// </summary>
        public Task<Guid?> GetPreviousAssignedToIssueStatusId(Guid issueId)
        {
            // Returns the old value of the status change with the latest ModifiedAt. The result is
            // null when there is no status history or when that change had no old value.
            return GetEntityRepository()
                .AsNoTracking()
                .Where(x => x.IssueId == issueId && x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus)
                .OrderByDescending(x => x.ModifiedAt)
                .Select(x => x.OldValueId)
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Maps grid columns to entity expressions: Date to the coalesced stamp, Subtitle to the
        /// attribute name, Title to the localized label, and Author to the person's name. Any other
        /// member gets null. The Author filter matches "First Last", while the Author sort uses
        /// only LastName. Sorting by Id orders by date. The Title filter and sort use the label
        /// without the Name fallback that the grid row shows.
        /// </summary>
        private DataFilterBuilder<IssueHistoryEF> GetDataFilterBuilder()
        {
            return new DataFilterBuilder<IssueHistoryEF>()
                .AddFilterProvider(x => x.Member switch
                {
                    nameof(IssueHistoryInlineDto.Date) => BuildDateFilter(x, h => h.CreatedDate > DateTime.MinValue ? h.CreatedDate : h.ModifiedAt > DateTime.MinValue ? h.ModifiedAt : h.RemovedDate),
                    nameof(IssueHistoryInlineDto.Subtitle) => BuildStringFilter(x, h => h.AttributeDefinition.Name),
                    nameof(IssueHistoryInlineDto.Title) => BuildStringFilter(x, h => h.AttributeDefinition.Label.Entries.Where(e => e.LanguageCode == _context.UserLanguage).Select(e => e.Text).FirstOrDefault()),
                    nameof(IssueHistoryInlineDto.Author) => BuildStringFilter(x, h => h.CreatedBy != null ? h.CreatedBy.Person.FirstName + " " + h.CreatedBy.Person.LastName
                        : h.RemovedBy != null ? h.RemovedBy.Person.FirstName + " " + h.RemovedBy.Person.LastName
                        : h.ModifiedBy != null ? h.ModifiedBy.Person.FirstName + " " + h.ModifiedBy.Person.LastName : null),
                    _ => null
                })
                .AddSortProvider(x => x.Member switch
                {
                    nameof(IssueHistoryInlineDto.Date) => h => h.CreatedDate > DateTime.MinValue ? h.CreatedDate : h.ModifiedAt > DateTime.MinValue ? h.ModifiedAt : h.RemovedDate,
                    nameof(IssueHistoryInlineDto.Id) => h => h.CreatedDate > DateTime.MinValue ? h.CreatedDate : h.ModifiedAt > DateTime.MinValue ? h.ModifiedAt : h.RemovedDate,
                    nameof(IssueHistoryInlineDto.Subtitle) => h => h.AttributeDefinition.Name,
                    nameof(IssueHistoryInlineDto.Title) => h => h.AttributeDefinition.Label.Entries.Where(e => e.LanguageCode == _context.UserLanguage).Select(e => e.Text).FirstOrDefault(),
                    nameof(IssueHistoryInlineDto.Author) => h => h.CreatedBy != null ? h.CreatedBy.Person.LastName
                        : h.RemovedBy != null ? h.RemovedBy.Person.LastName
                        : h.ModifiedBy != null ? h.ModifiedBy.Person.LastName : null,
                    _ => null
                });
        }
    }
}
