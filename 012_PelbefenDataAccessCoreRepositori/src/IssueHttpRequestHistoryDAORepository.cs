/*
 * Reads the HTTP request history stored for an issue through the EF set returned by
 * GetEntityRepository, on top of the generic CRUD base. GetAllForIssueInline projects one issue's
 * rows to inline DTOs, fills in each rule name through GetRuleName, and pages the result using a
 * separate count query. Rule names come from a RuleDefinitionDAORepository built on the same
 * context and mapper. They are kept in a per-instance dictionary, so a repeated rule id costs one
 * lookup.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.HelpDesk.IssueHttpRequestHistory;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class IssueHttpRequestHistoryDAORepository : CRUDDAORepository<IssueHttpRequestHistory, IssueHttpRequestHistoryEF>
    {
        private RuleDefinitionDAORepository _ruleDefinitionRepository;

        // Caches rule names during query execution
        private Dictionary<Guid, string> _ruleDefinitionNameCache;
        public IssueHttpRequestHistoryDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        { 
            _ruleDefinitionRepository = new RuleDefinitionDAORepository(context, mapper);
            _ruleDefinitionNameCache = new Dictionary<Guid, string>();
        }
        protected override DbSet<IssueHttpRequestHistoryEF> GetEntityRepository()
        {
            return _context.IssueHttpRequestHistory;
        }

        public async Task<DataAccessResult<IssueHttpRequestHistoryInlineDto>> GetAllForIssueInline(Guid issueId,  DataQuery dataQuery)
        {
            var q = GetEntityRepository().Where(x => x.IssueId == issueId);
            GetDataFilterBuilder().BuildAndApply(dataQuery.DataSourceRequest);
            var entites = await q.ApplyDataQuery(dataQuery).Select(x => new IssueHttpRequestHistoryInlineDto
            {
                Id = x.Id,
                Request = x.Request,
                Response = x.Response,
                ExecutedDate = x.ExecutedDate,
                IssueId = x.Issue.Id,
                RuleDefinitionId = x.RuleDefinitionId,
            }).ToListAsync();
            // Names are fetched one at a time, and rows without a rule id get no name. Example:
            // three rows with the same rule id query the rule repository once and take the other
            // two names from the cache.
            foreach(var item in entites.Where(x=>x.RuleDefinitionId.HasValue))
            {
                item.RuleDefinitionName = await GetRuleName(item.RuleDefinitionId.Value);
            }
            var _result = new DataAccessResult<IssueHttpRequestHistoryInlineDto>(entites);

            // The total is counted with only sorts, filters and includes applied, so it covers all
            // matching rows for the issue, not just the returned page.
            var count = await q.ApplySorts(dataQuery.DataSourceRequest?.Sorts).ApplyFilter(dataQuery.DataSourceRequest?.Filters).ApplyIncludes(dataQuery.With).CountAsync();

            _result.SetPage(dataQuery.DataSourceRequest?.Page ?? 1);
            // Without a requested page size, the size equals the total; for example, 40 matching
            // rows give page 1 of size 40.
            _result.SetPageSize(dataQuery.DataSourceRequest?.PageSize ?? count);
            _result.SetTotalCount(count);

            return _result; ;
        }
        public Task<DataAccessResult<IssueHttpRequestHistory>> GetLastForIssue(Guid issueId, DataQuery dataQuery)
        {
            // Sorted newest first, so GetAllAsync receives the rows in descending execution order.
            var q = GetEntityRepository().Where(x => x.IssueId == issueId).OrderByDescending(x => x.ExecutedDate);

            return GetAllAsync(q, dataQuery);
        }

        public Task<bool> AnyForIssue(Guid issueId)
        {
            // Filters through the Issue navigation rather than the IssueId column used by the
            // other queries.
            return GetEntityRepository().Where(x => x.Issue.Id == issueId).AnyAsync();
        }

        /// <summary>
        /// Returns synchronously on a cache hit, with no Task allocated; otherwise it wraps the
        /// task that fetches and caches the name.
        /// </summary>
        private ValueTask<string> GetRuleName(Guid ruleDefinitionId)
        {
            if (_ruleDefinitionNameCache.TryGetValue(ruleDefinitionId, out var name))
            {
                return new ValueTask<string>(name);
            }

            return new ValueTask<string>(CacheGetRuleName(ruleDefinitionId));
        }

        private async Task<string> CacheGetRuleName(Guid ruleDefinitionId)
        {
            var name = await _ruleDefinitionRepository.GetRuleName(ruleDefinitionId);
            // The indexer overwrites rather than throwing if the same id was stored in the
            // meantime.
            _ruleDefinitionNameCache[ruleDefinitionId] = name;
            return name;
        }

        public Task<int> GetLastStatusCodeForIssue(Guid issueId)
        {
            // Takes the status code of the newest row; when the issue has no rows,
            // FirstOrDefaultAsync yields 0.
            return GetEntityRepository().Where(x => x.IssueId == issueId).OrderByDescending(x => x.ExecutedDate).Take(1).Select(x => x.StatusCode).FirstOrDefaultAsync();
        }
    
        private DataFilterBuilder<IssueHttpRequestHistoryEF> GetDataFilterBuilder()
        {
            return new DataFilterBuilder<IssueHttpRequestHistoryEF>()
                .AddFilterProvider((x) =>
                {
                    return null;
                })
                .AddSortProvider((x) =>
                {
                    return null;
                });
            ;
        }
    }
}
