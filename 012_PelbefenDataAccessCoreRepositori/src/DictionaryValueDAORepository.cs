/*
 * Reads and writes dictionary values, the entries that belong to one dictionary definition,
 * through the EF Core DictionaryValue set on top of the generic CRUD repository. Read methods
 * project rows into domain DictionaryValue objects or single columns inside the query, so only the
 * selected columns are fetched. Updates of the full path, value and hidden flag run as set-based
 * ExecuteUpdate statements that bypass the change tracker, while AddAsync only stages an insert in
 * the context. AddIfNotExists ties these together: it checks for an existing value, takes the next
 * order index from GetLatestOrderIndex and stages the new row through AddAsync.
 */
using AutoMapper;
using Kendo.Mvc;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Dictionaries;
using Pelbefen.Utilities.DataQueries;
using System.Data;
using System.Linq.Dynamic.Core;
using Pelbefen.Domain.Entities.Dictionaries;

namespace Pelbefen.DataAccess.Core.Repositories
{
    /// <summary>
    /// Binds the generic CRUD base to the domain DictionaryValue and its EF row type
    /// DictionaryValueEF; conversion between the two goes through the injected AutoMapper instance.
    /// </summary>
    public class DictionaryValueDAORepository : CRUDDAORepository<Domain.Entities.Dictionaries.DictionaryValue, DictionaryValueEF>
    {
        public DictionaryValueDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        private async Task<IQueryable<DictionaryValueEF>> CreateBaseQuery(DataQuery dataQuery, Guid dictionaryDefinitionId)
        {
            // Every grid query built here starts limited to one dictionary definition, so values
            // of different dictionaries are never mixed.
            IQueryable<DictionaryValueEF> query = GetEntityRepository()
                .Where(x => x.DictionaryDefinitionId == dictionaryDefinitionId);


            new DataFilterBuilder<DictionaryValueEF>()
                .AddFilterProvider(filter =>
                {
                    var value = (filter.Value?.ToString() ?? "").ToString().ToUpper();
                    return null;
                })
                .BuildAndApply(dataQuery.DataSourceRequest);

            return query;

        }

        /// <summary>
        /// The base CRUD methods, such as GetAsync used below, read and write through this set.
        /// </summary>
        protected override DbSet<DictionaryValueEF> GetEntityRepository() => _context.DictionaryValue;


        /// <summary>
        /// Builds the definition-scoped query, applies the grid's DataQuery, optionally narrows by
        /// search text and materialises the projected domain objects.
        /// </summary>
        public async Task<List<Domain.Entities.Dictionaries.DictionaryValue>> GetByDictionaryDefinitionIdForGrid(DataQuery dataQuery, Guid dictionaryDefinitionId, string? searchText = null)
        {
            IQueryable<DictionaryValueEF> query = await CreateBaseQuery(dataQuery, dictionaryDefinitionId);
            query = query.ApplyDataQuery(dataQuery);

            if (!string.IsNullOrEmpty(searchText))
            {
                // Both sides are lowered, so the match ignores case: searching "ab" finds "xAbY".
                // Null or empty search text adds no filter.
                query = query.Where(x => x.Value.ToLower().Contains(searchText.ToLower()));
            }

            // The projection runs in the database, so the user conditional groups are loaded as
            // part of this query without an Include; tracked entities are not created.
            var result = await query.Select(x => new Domain.Entities.Dictionaries.DictionaryValue()
            {
                Id = x.Id,
                DralaDexId = x.DralaDexId,
                DictionaryDefinitionId = x.DictionaryDefinitionId,
                Value = x.Value,
                FullPathValue = x.FullPathValue,
                OrderIndex = x.OrderIndex,
                ExternalKey = x.ExternalKey,
                ExternalName = x.ExternalName,
                ParentId = x.ParentId,
                HiddenForSelection = x.HiddenForSelection,
                EligibleUserConditionalGroups = x.EligibleUserConditionalGroups.Select(ug => new Domain.Entities.Dictionaries.DictionaryValueUserConditionalGroup
                {
                    Id = ug.Id,
                    DralaDexId = ug.DralaDexId,
                    DictionaryValueId = ug.DictionaryValueId,
                    UserConditionalGroupId = ug.UserConditionalGroupId,
                }).ToList()
            }).ToListAsync();

            return result;
        }

        public async Task EditFullPathValue(Guid id, string v)
        {
            // ExecuteUpdateAsync sends one UPDATE straight to the database without SaveChanges;
            // entities already tracked by the context keep their old FullPathValue. An unknown id
            // updates nothing and raises no error.
            await _context.DictionaryValue
                .Where(x => x.Id == id)
                .ExecuteUpdateAsync(x => x.SetProperty(x => x.FullPathValue, v));
        }

        public async Task<Guid?> GetValueIdBySystemCode(Guid v)
        {
            var result = await this._context.DictionaryValue
                .Where(x => x.SystemValueCode == v)
                .Select(x => x.Id)
                .FirstOrDefaultAsync();

            // FirstOrDefaultAsync yields Guid.Empty when no row has the code, which is turned into
            // null so callers can test for a missing value.
            return result != default ? result : null;
        }

        public async Task<string?> GetFullPathValue(Guid id)
        {
            var result = await this._context.DictionaryValue
                .Where(x => x.Id == id)
                .Select(x => x.FullPathValue)
                .FirstOrDefaultAsync();

            return result;
        }

        public async Task<string?> GetValue(Guid id)
        {
            var result = await this._context.DictionaryValue
                .Where(x => x.Id == id)
                .Select(x => x.Value)
                .FirstOrDefaultAsync();

            return result;
        }

        public async Task<List<string?>> GetValues(IEnumerable<Guid> dictionaryValueIds)
        {
            // Contains becomes an IN list; ids with no row are left out, and without an OrderBy
            // the strings come back in database order, not in the order of the ids.
            var result = await this._context.DictionaryValue
                .Where(x => dictionaryValueIds.Contains(x.Id))
                .Select(x => x.Value)
                .ToListAsync();

            return result;
        }

        public async Task<string?> GetExternalKeyValue(Guid id)
        {
            var result = await this._context.DictionaryValue
                .Where(x => x.Id == id)
                .Select(x => x.ExternalKey)
                .FirstOrDefaultAsync();

            return result;
        }



        public async Task<DataAccessResult<DictionaryValue>> GetAsNoTrackingAsync(Guid id)
        {
            // The untracked queryable is handed to the base GetAsync with an empty DataQuery, so
            // the returned entity is not attached to the context.
            var queryable = GetEntityRepository().AsNoTracking();
            var result = await base.GetAsync(queryable, id, new DataQuery());
            return result;
        }

        public async Task<int> GetLatestOrderIndex(Guid dictionaryDefinitionId)
        {
            // Takes the row with the highest OrderIndex: with indexes 0, 1 and 4 this returns 4.
            var lastValue = _context.DictionaryValue
                .Where(x => x.DictionaryDefinitionId == dictionaryDefinitionId)
                .OrderByDescending(x => x.OrderIndex)
                .FirstOrDefault();

            if (lastValue == null)
            {
                // -1 for an empty dictionary makes AddIfNotExists start numbering at 0.
                return -1;
            }

            return lastValue.OrderIndex;
        }



        public async Task<List<DictionaryValue>> GetByDictionaryDefinitionId(Guid dictionaryDefinitionId)
        {
            // A lighter projection than the grid method: parent, hidden flag, DralaDexId and user
            // conditional groups are not filled.
            var result = await _context.DictionaryValue
                .Where(x => x.DictionaryDefinitionId == dictionaryDefinitionId)
                .Select(x => new DictionaryValue
                {
                    Id = x.Id,
                    DictionaryDefinitionId = x.DictionaryDefinitionId,
                    Value = x.Value,
                    FullPathValue = x.FullPathValue,
                    OrderIndex = x.OrderIndex,
                    ExternalKey = x.ExternalKey,
                    ExternalName = x.ExternalName,

                })
                .ToListAsync();

            return result;
        }

        public DictionaryValue? GetByExternalKey(Guid dictionaryDefinitionId, string externalKey)
        {
            // The external key is matched only within the given definition; the whole row is then
            // converted by AutoMapper.
            var valueEF = _context.DictionaryValue.FirstOrDefault(x => x.ExternalKey == externalKey && x.DictionaryDefinitionId == dictionaryDefinitionId);
            if (valueEF != null)
            {
                return mapper.Map<DictionaryValue>(valueEF);
            }

            return null;
        }


        public async Task UpdateDicionaryValueByExternalKey(string externalKey, string value, bool hidden)
        {
            IQueryable<DictionaryValueEF> query = GetEntityRepository();
            // Null or empty keys change nothing. The key is not limited to one definition, so
            // every row carrying it in any dictionary is updated, in two separate UPDATE
            // statements.
            if (!string.IsNullOrEmpty(externalKey))
            {
                query.Where(x => x.ExternalKey == externalKey).ExecuteUpdate(x => x.SetProperty(y => y.Value, value));
                query.Where(x => x.ExternalKey == externalKey).ExecuteUpdate(x => x.SetProperty(y => y.HiddenForSelection, hidden));
            }
        }

        public override Task AddAsync(DictionaryValue dao)
        {
            var entity = MapDAO(dao);
            // The definition id is copied explicitly after mapping, so the new row is tied to its
            // dictionary whatever MapDAO sets.
            entity.DictionaryDefinitionId = dao.DictionaryDefinitionId;
            return GetEntityRepository().AddAsync(entity).AsTask();
        }

        public async Task<bool> AddIfNotExists(Guid dictionaryDefinitionId, string stringValue)
        {
            if (string.IsNullOrEmpty(stringValue))
            {
                return false;
            }

            // The check is exact and reads the database, so values staged by AddAsync but not yet
            // saved are not seen; callers adding several values in one batch rely on saving
            // between calls.
            var exists = _context.DictionaryValue
                .AsNoTracking()
                .Where(x => x.DictionaryDefinitionId == dictionaryDefinitionId && x.Value == stringValue)
                .Any();

            if (exists)
            {
                return false;
            }

            // Appends after the current highest index, e.g. highest 4 gives 5; the row is only
            // staged and is written when the context is saved.
            var orderIndex = await GetLatestOrderIndex(dictionaryDefinitionId) + 1;

            await AddAsync(new DictionaryValue
            {
                Id = Guid.NewGuid(),
                DictionaryDefinitionId = dictionaryDefinitionId,
                Value = stringValue,
                FullPathValue = stringValue,
                OrderIndex = orderIndex
            });

            return true;
        }
    }

}
