/*
 * Stores physical inventory runs and answers which runs are still open, meaning their end date is
 * unset. Closing a run stamps its end in UTC. The open check can widen the given location
 * structures to their full branches before testing for overlap. The grid query projects each run
 * with its location paths joined for display and counts the total separately.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.PhysicalInventory;
using Pelbefen.Domain.Entities.PhysicalInventory;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories.PhysicalInventory
{
    public class PhysicalInventoryRepository(EntityContext context, IMapper mapper) : CRUDDAORepository<Pelbefen.Domain.Entities.PhysicalInventory.PhysicalInventory, PhysicalInventoryEF>(context, mapper)
    {
        protected override DbSet<PhysicalInventoryEF> GetEntityRepository()
        {
            return _context.PhysicalInventory;
        }

        /// <summary>
        /// Stamps the end with the current UTC time and returns the number of rows saved.
        /// </summary>
        public async Task<int> EditEndInventoryDate(Guid inventoryId)
        {
            var pi = await _context.PhysicalInventory.Where(x => x.Id == inventoryId).FirstOrDefaultAsync();
            pi.InventoryEnd = DateTime.UtcNow;
            return _context.SaveChanges();
        }

        public async Task<Guid?> GetLastOpenedPhysicalInventoryId()
        {
            // Picks the open run with the latest start time.
            var id = await _context.PhysicalInventory
                               .Where(x => x.InventoryEnd == null)
                               .OrderByDescending(x => x.InventoryStart)
                               .Select(x => x.Id)
                               .FirstOrDefaultAsync();

            // When no run is open, FirstOrDefaultAsync yields Guid.Empty, and that value is mapped
            // to null.
            return id == Guid.Empty ? null : id;
        }

        public async Task<bool> IsAnyOpenedPhysicalInventoryForLocationStructures(List<Guid> locationStructureIds)
        {
            var query = _context.PhysicalInventory.Where(x => x.InventoryEnd == null);

            // With no structures given, any open run counts.
            if (locationStructureIds == null || !locationStructureIds.Any())
            {
                return await query.AnyAsync();
            }

            // Expands each id with its full branch. For example, input A whose branch holds B and
            // C gives A, B and C. The HashSet drops repeats where branches overlap.
            var locationStructureRepo = new LocationStructureDAORepository(_context, mapper);
            var allLocationStructureIds = new HashSet<Guid>(locationStructureIds);
            foreach (var locationStructureId in locationStructureIds)
            {
                var fullBranch = await locationStructureRepo.GetFullBranchOfLocationStructure(locationStructureId);
                foreach (var branchId in fullBranch.Select(x => x.Id))
                {
                    allLocationStructureIds.Add(branchId);
                }
            }

            // An open run with no relations counts as covering every location. Otherwise, at least
            // one of its relations must point into the expanded set.
            return await query.AnyAsync(x =>
                !x.PhysicalInventoryRelations.Any() ||
                x.PhysicalInventoryRelations.Any(r => r.LocationStructureId.HasValue && allLocationStructureIds.Contains(r.LocationStructureId.Value)));
        }

        public async Task<DataAccessResult<Pelbefen.Domain.Entities.PhysicalInventory.PhysicalInventory>> GetAllForGridAsync(DataQuery dataQuery)
        {
            var dbSet = GetEntityRepository().AsQueryable();

            // Gives the formatted-path column its own predicate, since that value is built in the
            // projection below and has no stored column to filter on.
            new DataFilterBuilder<PhysicalInventoryEF>()
                .AddFilterProvider(x =>
                {
                    // Both sides are upper-cased, so the Contains match ignores case.
                    var value = (x.Value?.ToString() ?? "").ToString().ToUpper();
                    // Any member other than the formatted path gets null from this provider.
                    return x.Member == nameof(Pelbefen.Domain.Entities.PhysicalInventory.PhysicalInventory.LocationStructureFormattedPath) ? y => y.PhysicalInventoryRelations.Any(r => r.LocationStructureId != null && r.LocationStructure.FullPathName.ToUpper().Contains(value)) : null;
                })
                .BuildAndApply(dataQuery.DataSourceRequest);

            dbSet = dbSet.ApplyDataQuery(dataQuery);

            // Joins the run's structure paths with <br/> so that each one shows on its own line in
            // the grid.
            var items = await dbSet.Select(x => new Domain.Entities.PhysicalInventory.PhysicalInventory()
            {
                Id = x.Id,
                DralaDexId = x.DralaDexId,
                InventoryStart = x.InventoryStart,
                InventoryEnd = x.InventoryEnd,
                Name = x.Name,
                LocationStructureFormattedPath = string.Join("<br/>", x.PhysicalInventoryRelations.Where(y => y.PhysicalInventoryId == x.Id && y.LocationStructureId != null).Select(y => y.LocationStructure.FullPathName).ToList())
            }).ToListAsync();

            var da = new DataAccessResult<Pelbefen.Domain.Entities.PhysicalInventory.PhysicalInventory>(items);
            // Counts after reapplying the request's sorts, filters and includes to the queried
            // set.
            da.SetTotalCount(await dbSet
                                    .ApplySorts(dataQuery.DataSourceRequest?.Sorts)
                                    .ApplyFilter(dataQuery.DataSourceRequest?.Filters)
                                    .ApplyIncludes(dataQuery.With)
                                    .CountAsync());

            return da;
        }
    }
}
