/*
 * Reads and updates DralaDex records in the DralaDex set, and most queries call IgnoreQueryFilters
 * so that rows hidden by the model's global filters are still seen. Mapping to domain objects and
 * the generic list query come from the CRUDDAORepository base.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class DralaDexDAORepository : CRUDDAORepository<DralaDex, DralaDexEF>
    {
        public DralaDexDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DbSet<DralaDexEF> GetEntityRepository()
        {
            return _context.DralaDex;
        }

        /// <summary>
        /// Counts enabled rows across the whole table and returns one only when exactly one exists.
        /// Zero enabled rows, or two or more, both give null, and only a count of 1 leads to a
        /// second query that fetches the row.
        /// </summary>
        public async Task<DralaDex?> GetDefaultAsync()
        {
            var resultCount = await _context.DralaDex.IgnoreQueryFilters().Where(x => x.IsEnabled).CountAsync();
            if (resultCount == 1)
            {
                var subresult = await _context.DralaDex.IgnoreQueryFilters().FirstOrDefaultAsync(x => x.IsEnabled);
                return MapEntity(subresult);
            }
            return null;
        }

        public Task<DataAccessResult<DralaDex>> GetAllIncludingDisabledAsync()
        {
            var query = _context.DralaDex.IgnoreQueryFilters();
            return GetAllAsync(query, new DataQuery());     
        }
        public Task<List<Guid>> GetAllIds()
        {
            // Unlike the other queries here, global query filters still apply, so ids of
            // filtered-out rows are left out.
            return _context.DralaDex.Select(x => x.Id).ToListAsync();
        }

        public Task<bool> ExistIncludingDisabledAsync(Guid dralaDexId)
        {
            return _context.DralaDex.IgnoreQueryFilters().AnyAsync(x => x.Id == dralaDexId);
        }

        public Task EnableAsync(Guid dralaDexId)
        {
            var query = _context.DralaDex.IgnoreQueryFilters().Where(x => x.Id == dralaDexId);
            // ExecuteUpdateAsync runs the UPDATE in the database without loading or tracking the
            // row, so no save is needed, and an unknown id simply updates no rows.
            return query.ExecuteUpdateAsync(x => x.SetProperty(y => y.IsEnabled, y => true));
        }
    }
}
