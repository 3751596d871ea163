/*
 * Reads and updates help-desk issue statuses in the context's IssueStatus set, on top of a generic
 * CRUD base that maps IssueStatusEF rows to domain IssueStatus objects. Query methods build an
 * IQueryable step by step and add the issue-type and comment-availability filters only when those
 * arguments have a value. They then order by OrderIndex and hand the query to the base
 * GetAllAsync. List variants go through GetForListResult, which turns each entity into an
 * IssueStatusListDto holding its id and its name in the context's UserLanguage. Smaller helpers
 * look up a single status by id or by system code.
 */
using AutoMapper;
using Kendo.Mvc;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.HelpDesk.IssueStatus;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class IssueStatusDAORepository : CRUDDAORepository<Domain.Entities.HelpDdesk.IssueStatus, IssueStatusEF>
    {
        public IssueStatusDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// The base CRUD class calls this to get the set it works on, and every query in this class
        /// also starts from the IssueStatus set.
        /// </summary>
        protected override DbSet<IssueStatusEF> GetEntityRepository()
        {
            return _context.IssueStatus;
        }

        public bool ExistsType(string name)
        {
            // Only the name text in the current user language is compared, so a name that matches
            // only in another language does not count here, unlike GetAllWithName.
            return _context.IssueStatus.Any(x => x.Name.Entries.First(y => y.LanguageCode == _context.UserLanguage).Text == name);
        }

        public Task<DataAccessResult<Pelbefen.Domain.Entities.HelpDdesk.IssueStatus>> GetAllWithName(string name)
        {
            // Matches the exact text in any language entry, and the empty DataQuery means no
            // paging or request filter from the caller applies.
            return GetAllAsync(_context.IssueStatus.Where(x => x.Name.Entries.Any(e => e.Text == name)).OrderBy(x => x.OrderIndex), new DataQuery());
        }

        public Task<DataAccessResult<Domain.Entities.HelpDdesk.IssueStatus>> GetAllClosing(Guid? issueTypeId)
        {
            // Include loads the localized name entries so the mapped domain objects carry their
            // names.
            var q = _context.IssueStatus.Include(x => x.Name.Entries).Where(x => x.IsClosing);

            if (issueTypeId.HasValue)
            {
                // With a null issueTypeId, statuses of every issue type are kept; otherwise a
                // status needs a link row for that type.
                q = q.Where(x => x.IssueTypeStatus.Any(t => t.IssueTypeId == issueTypeId));
            }

            return GetAllAsync(q.OrderBy(x => x.OrderIndex), new DataQuery());
        }

        public Task<DataAccessResult<Domain.Entities.HelpDdesk.IssueStatus>> GetAllByCategory(Guid issueCategoryId, Guid? issueTypeId, bool? availableForComment, DataQuery dataQuery)
        {
            // A status belongs to a category through its Relations rows, and one matching row is
            // enough.
            var q = _context.IssueStatus.Include(x => x.Name.Entries).Where(x => x.Relations.Any(x => x.IssueCategoryId == issueCategoryId));

            if (issueTypeId.HasValue)
            {
                q = q.Where(x => x.IssueTypeStatus.Any(t => t.IssueTypeId == issueTypeId));
            }

            if (availableForComment.HasValue)
            {
                q = q.Where(x => x.AvailableForComment == availableForComment.Value);
            }

            return GetAllAsync(q.OrderBy(x => x.OrderIndex), dataQuery);
        }

        public async Task<DataAccessResult<IssueStatusListDto>> GetAllForListByCategory(Guid issueCategoryId, Guid? issueTypeId, bool? availableForComment, DataQuery dataQuery)
        {
            var q = _context.IssueStatus.Include(x => x.Name.Entries).Where(x => x.Relations.Any(x => x.IssueCategoryId == issueCategoryId));

            if (issueTypeId.HasValue)
            {
                q = q.Where(x => x.IssueTypeStatus.Any(t => t.IssueTypeId == issueTypeId));
            }

            if (availableForComment.HasValue)
            {
                q = q.Where(x => x.AvailableForComment == availableForComment.Value);
            }

            // A null OrderIndex is ordered as int.MaxValue, so statuses with indexes 2, null and 1
            // come out as 1, 2, null.
            return await GetForListResult(q.OrderBy(x => x.OrderIndex ?? int.MaxValue), dataQuery);
        }

        public async Task<DataAccessResult<IssueStatusListDto>> GetAllForListClosing(Guid? issueTypeId, DataQuery dataQuery)
        {
            var q = _context.IssueStatus.Include(x => x.Name.Entries).Where(x => x.IsClosing);

            if (issueTypeId.HasValue)
            {
                q = q.Where(x => x.IssueTypeStatus.Any(t => t.IssueTypeId == issueTypeId));
            }

            return await GetForListResult(q.OrderBy(x => x.OrderIndex ?? int.MaxValue), dataQuery);
        }

        public async Task<DataAccessResult<IssueStatusListDto>> GetAllForListByCategoryWithNoIssueType(Guid? issueCategoryId, bool isClosing, bool? availableForComment, DataQuery dataQuery)
        {
            // Keeps only statuses in the category that have no issue-type link at all, so a status
            // tied to any issue type is left out.
            var q = _context.IssueStatus.Include(x => x.Name.Entries)
                .Where(x => x.Relations.Any(r => r.IssueCategoryId == issueCategoryId) && !x.IssueTypeStatus.Any());

            // isClosing is a plain bool, so false does not restrict the result to open statuses;
            // it only skips the closing filter.
            if (isClosing)
            {
                q = q.Where(x => x.IsClosing);
            }

            if (availableForComment.HasValue)
            {
                q = q.Where(x => x.AvailableForComment == availableForComment.Value);
            }

            return await GetForListResult(q.OrderBy(x => x.OrderIndex ?? int.MaxValue), dataQuery);
        }

        public async Task<DataAccessResult<IssueStatusListDto>> GetAllForListAsync(Guid? issueTypeId, bool? availableForComment, DataQuery dataQuery)
        {
            // The cast lets the Where results below be assigned back to the same IQueryable
            // variable.
            var q = _context.IssueStatus as IQueryable<IssueStatusEF>;

            if (issueTypeId.HasValue)
            {
                q = q.Where(x => x.IssueTypeStatus.Any(t => t.IssueTypeId == issueTypeId));
            }

            if (availableForComment.HasValue)
            {
                q = q.Where(x => x.AvailableForComment == availableForComment.Value);
            }

            return await GetForListResult(q.OrderBy(x => x.OrderIndex ?? int.MaxValue), dataQuery);
        }

        private async Task<DataAccessResult<IssueStatusListDto>> GetForListResult(IQueryable<IssueStatusEF> q, DataQuery dataQuery)
        {
            // Registers FilterExpressionProvider as the source of filter expressions when the
            // builder processes the request's DataSourceRequest.
            new DataFilterBuilder<IssueStatusEF>()
                .AddFilterProvider(new DataFilterBuilder<IssueStatusEF>.FilterExpressionProvider(FilterExpressionProvider))
                .BuildAndApply(dataQuery.DataSourceRequest);

            var r = await GetAllAsync(q.OrderBy(x => x.OrderIndex ?? int.MaxValue), dataQuery);
            // Each DTO keeps only the id and the name text in the user language, and a status
            // without a Name gets a null name.
            return r.Convert<IssueStatusListDto>(x => new IssueStatusListDto
            {
                Id = x.Id,
                Name = x.Name?.GetText(_context.UserLanguage)
            });
        }

        private Expression<Func<IssueStatusEF, bool>> FilterExpressionProvider(FilterDescriptor descriptor)
        {
            // Uppercasing both sides makes the match case-insensitive, and a null filter value
            // becomes an empty string, which Contains matches for every name.
            string filterValue = (descriptor.Value?.ToString() ?? "").ToUpper();

            // Only the Name member gets a custom expression; any other member returns null.
            if (descriptor.Member == "Name")
            {
                return y => y.Name.Entries.Where(x => x.LanguageCode == _context.UserLanguage).FirstOrDefault().Text.ToUpper().Contains(filterValue);
            }

            return null;
        }

        public Task<DataAccessResult<Domain.Entities.HelpDdesk.IssueStatus>> GetAllAsync(Guid? issueTypeId, bool? availableForComment, DataQuery dataQuery)
        {
            var q = _context.IssueStatus as IQueryable<IssueStatusEF>;

            if (issueTypeId.HasValue)
            {
                q = q.Where(x => x.IssueTypeStatus.Any(t => t.IssueTypeId == issueTypeId));
            }

            if (availableForComment.HasValue)
            {
                q = q.Where(x => x.AvailableForComment == availableForComment.Value);
            }

            // Unlike the list methods, null OrderIndex values are not forced to the end here, so
            // the database's own null ordering applies.
            return GetAllAsync(q.OrderBy(x => x.OrderIndex), dataQuery);
        }

        public async Task<string> GetIssueStatusName(Guid id)
        {
            // Gives null when no status has this id or when it has no name entry in the user
            // language.
            return (await GetEntityRepository().Where(x => x.Id == id).Select(x => x.Name.Entries.Where(e => e.LanguageCode == _context.UserLanguage).FirstOrDefault()).FirstOrDefaultAsync())?.Text;
        }

        public async Task<Guid?> GetIssueStatusIdByCode(Guid systemCode)
        {
            var id = await _context.IssueStatus.Where(x => x.SystemStatusCode == systemCode).Select(x => x.Id).FirstOrDefaultAsync();
            // FirstOrDefaultAsync yields Guid.Empty when no row matches, so that value is returned
            // as null.
            return id == default ? (Guid?)null : id;
        }

        public async Task<bool> IsClosingStatus(Guid id)
        {
            return await _context.IssueStatus.Where(x => x.Id == id && x.IsClosing).AnyAsync();
        }

        public async Task<int> SetAvailableForCommentForAll(bool v)
        {
            // ExecuteUpdateAsync sends one bulk UPDATE for every status without loading them and
            // returns the affected row count, so entities already tracked by the context keep
            // their old values.
            return await _context.IssueStatus
                .ExecuteUpdateAsync(x => x.SetProperty(y => y.AvailableForComment, v));
        }

        public string GetExternalKey(Guid id)
        {
            // This runs synchronously and returns null when no status has this id.
            return GetEntityRepository().Where(x => x.Id == id).Select(x => x.ExternalKey).FirstOrDefault();
        }

        public async Task<bool> IsSystem(Guid id)
        {
            // A status counts as system-defined when it has a SystemStatusCode, and an unknown id
            // also gives false.
            var systemCode = await GetEntityRepository().Where(x => x.Id == id).Select(x => x.SystemStatusCode).FirstOrDefaultAsync();
            return systemCode != null;
        }
    }
}
