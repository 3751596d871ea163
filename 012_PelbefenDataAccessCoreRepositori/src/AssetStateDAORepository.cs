/*
 * Reads and writes asset states through the shared CRUD base, which gets its table from
 * GetEntityRepository. The added queries either filter that table and pass it to the base
 * GetAllAsync, or project single values. Name matches use the text of the first name entry whose
 * language code equals the context's UserLanguage, so a state is found only by its name in the
 * current user's language.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.AssetState;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class AssetStateDAORepository : CRUDDAORepository<AssetState, AssetStateEF>
    {
        public AssetStateDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DbSet<AssetStateEF> GetEntityRepository()
        {
            return _context.AssetState;
        }


        public bool ExistsType(string name)
        {
            // Both language enums are cast to int, so they are compared by numeric value.
            return _context.AssetState.Any(x => x.Name.Entries.FirstOrDefault(l => (int)l.LanguageCode == (int)_context.UserLanguage).Text == name);
        }

        public async Task<DataAccessResult<AssetState>> GetAllAsync(DataQuery dataQuery, bool includeDisabled)
        {
            IQueryable<AssetStateEF> query = _context.AssetState;
            // Unless includeDisabled is true, rows flagged Disabled are dropped before the base
            // applies dataQuery.
            if (!includeDisabled)
            {
                query = query.Where(x => !x.Disabled);
            }
            return await base.GetAllAsync(query, dataQuery);
        }

        public Task<DataAccessResult<AssetState>> GetAllWithName(string name)
        {
            return this.GetAllAsync(_context.AssetState.Where(x=>x.Name.Entries.FirstOrDefault(l=>(int)l.LanguageCode == (int)_context.UserLanguage).Text == name), new DataQuery());
        }

        public Task<DataAccessResult<AssetState>> GetAllAsNoTracking()
        {
            // Name and its Entries are loaded eagerly and without change tracking, so this context
            // does not track the returned rows.
            return base.GetAllAsync(_context.AssetState.Include(x => x.Name).ThenInclude(x => x.Entries).AsNoTracking(), new DataQuery());
        }

        /// <summary>
        /// Gets the AssetState ID by its SystemStateCode.
        /// </summary>
        public async Task<Guid?> GetAssetStateIdByCode(Guid code)
        {
            var result =  await _context.AssetState
                .Where(x => x.SystemStateCode == code)
                .Select(x => x.Id)
                .FirstOrDefaultAsync();

            // When no row has this code, FirstOrDefaultAsync yields Guid.Empty, which is returned
            // as null.
            return result == default ? null : result;
        }

        public async Task<string> GetAssetStateName(Guid id)
        {
            // Yields null when no state has this id.
            return await _context.AssetState.Where(x => x.Id == id)
                .Select(x => x.Name.Entries.FirstOrDefault(l => (int)l.LanguageCode == (int)_context.UserLanguage).Text)
                .FirstOrDefaultAsync();
        }
    }
}
