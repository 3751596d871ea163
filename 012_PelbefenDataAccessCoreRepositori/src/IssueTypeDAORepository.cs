/*
 * Reads and updates issue types in the IssueType set, mapping IssueTypeEF rows to IssueType
 * through the CRUD base. Name lookups compare against the name entry in the context's
 * UserLanguage, so the same name in another language does not match. Scalar getters project a
 * single column by id or system type code, and SetIcon writes straight to the database.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class IssueTypeDAORepository : CRUDDAORepository<IssueType, IssueTypeEF>
    {
        public IssueTypeDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DbSet<IssueTypeEF> GetEntityRepository()
        {
            return this._context.IssueType;
        }

        public override Task<DataAccessResult<IssueType>> GetAllAsync(DataQuery dataQuery)
        {
            // Filters and sorts for issue types are built against the context and applied to the
            // request's DataSourceRequest before the base listing runs.
            new DataFilterBuilder<IssueTypeEF>().AddIssueTypeFiltersAndSorts(this._context)
                                                .BuildAndApply(dataQuery.DataSourceRequest);

            return base.GetAllAsync(dataQuery);
        }

        public bool ExistsType(string name)
        {
            // Compares only the entry whose LanguageCode equals the user's language.
            return this._context.IssueType
                                .Any(x => x.Name.Entries.First(y => y.LanguageCode == this._context.UserLanguage).Text ==
                                          name);
        }

        public Task<DataAccessResult<IssueType>> GetAllWithName(string name)
        {
            // Matches on the user-language name as ExistsType does, and takes a fresh DataQuery
            // rather than one from the caller.
            return this.GetAllAsync(_context.IssueType.Where(x => x.Name.Entries
                                                                       .First(y => y.LanguageCode ==
                                                                                   this._context.UserLanguage).Text ==
                                                                   name),
                                    new DataQuery());
        }

        public Task<DataAccessResult<IssueType>> GetAllWithNamesAsync()
        {
            // Include loads the name entries along with each type.
            return this.GetAllAsync(_context.IssueType
                                            .Include(x => x.Name.Entries),
                                    new DataQuery());
        }

        public async Task<string> GetIssueTypeName(Guid id)
        {
            return await GetEntityRepository().Where(x => x.Id == id)
                                              .Select(x => x.Name.Entries.First(y => y.LanguageCode == _context.UserLanguage)
                                                                         .Text)
                                              .FirstOrDefaultAsync();
        }

        public async Task<string?> GetIssueTypeMask(Guid issueTypeId)
        {
            return await _context.IssueType.Where(x => x.Id == issueTypeId)
                                           .Select(x => x.Mask)
                                           .FirstOrDefaultAsync();
        }

        public async Task<string?> GetIssueTypeIssueChangeMask(Guid issueTypeId)
        {
            return await _context.IssueType.Where(x => x.Id == issueTypeId)
                                           .Select(x => x.ChangeMask)
                                           .FirstOrDefaultAsync();
        }

        public async Task<Guid> GetIssueTypeSystemCode(Guid issueTypeId)
        {
            // SystemTypeCode may be null, so both a missing row and a null code give Guid.Empty.
            return await _context.IssueType.Where(x => x.Id == issueTypeId)
                                           .Select(x => x.SystemTypeCode)
                                           .FirstOrDefaultAsync() ?? default;
        }

        public async Task<Guid?> GetIssueTypeIdBySystemCode(Guid v)
        {
            var id = await _context.IssueType.Where(x => x.SystemTypeCode == v)
                                             .Select(x => x.Id)
                                             .FirstOrDefaultAsync();

            // FirstOrDefaultAsync yields Guid.Empty when no row has code v, and that becomes null
            // here; a type whose own Id were Guid.Empty would also come back as null.
            if (id == default) return null;

            return id;
        }

        public Task<DataAccessResult<IssueType>> GetBySystemTypeCode(Guid typeCode)
        {
            return this.GetAllAsync(_context.IssueType.Where(x => x.SystemTypeCode == typeCode), new DataQuery());
        }

        public Task<DataAccessResult<IssueType>> GetAllAsNoTracking(DataQuery dataQuery)
        {
            return this.GetAllAsync(this._context.IssueType.AsNoTracking(), dataQuery);
        }

        public string? GetExternalKey(Guid? id)
        {
            // Only Id and ExternalKey are selected. The result is null when no row has that id,
            // including when id is null, and also when the key itself is null.
            return GetEntityRepository().Select(x => new { x.Id, x.ExternalKey })
                                        .FirstOrDefault(x => x.Id == id)?.ExternalKey;
        }

        public Guid GetExternalKeyAsGuid(Guid? id)
        {
            // Throws when the key is null, whether the row is absent or the key is stored as null,
            // and when it does not parse as a GUID, so a stored key "abc" fails the second check.
            var key = GetExternalKey(id);
            if (key == null) throw new Exception("ExternalKey was null");
            if (!Guid.TryParse(key, out var guid)) throw new Exception("ExternalKey must be a GUID!");
            return guid;
        }

        public async Task<int> SetIcon(Guid code, string icon)
        {
            // ExecuteUpdateAsync sets Icon in the database for every type with this system code,
            // skipping the change tracker, and returns the number of rows changed.
            return await _context.IssueType.Where(x => x.SystemTypeCode == code)
                                     .ExecuteUpdateAsync(x =>
            {
                x.SetProperty(p => p.Icon, icon);
            });
        }
    }
}
