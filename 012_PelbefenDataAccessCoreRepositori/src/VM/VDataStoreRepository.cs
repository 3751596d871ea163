/*
 * Reads virtual datastore records from the EF context, either as domain objects through the
 * inherited GetAllAsync or as a web DTO built directly in the query. Key lookups ignore case,
 * while the existence check compares the key exactly. Datastores for an infrastructure element are
 * found through their link rows in VInfrastructureElementDataStore.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Virtualization;
using Pelbefen.Domain.Entities.CMDB.VM;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories.VM
{
    public class VDataStoreRepository : CRUDDAORepository<VDataStore, VDataStoreEF>
    {
        public VDataStoreRepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Supplies the DbSet that the inherited query helpers and every method here start from.
        /// </summary>
        protected override DbSet<VDataStoreEF> GetEntityRepository()
        {
            return _context.VDataStore;
        }

        public async Task<bool> ExistsByIdentificationKey(string key)
        {
            // Exact comparison, so "ds-01" is not found when "DS-01" is stored, although
            // GetAsyncByKey would return that row.
            return await GetEntityRepository().AnyAsync(x => x.IdentificationKey == key);
        }

        public async Task<Pelbefen.Web.DTO.Virtualization.VDataStoreDto> GetAsyncByKeyWithDeviceBacking(string key)
        {
            // Projecting inside the query fetches only the five listed columns; appending "" turns
            // a null key into an empty string before upper-casing, so both sides compare without
            // regard to case.
            var entity = await GetEntityRepository()
                .Where(x => (x.IdentificationKey + "").ToUpper() == key.ToUpper())
                .Select(x => new Pelbefen.Web.DTO.Virtualization.VDataStoreDto
                {
                    Id = x.Id,
                    Name = x.Name,
                    CapacityInMegabytes = x.CapacityInMegabytes,
                    FreeSpaceInMegabytes = x.FreeSpaceInMegabytes,
                    VirtualizationSource = x.VirtualizationSource
                })
                .FirstOrDefaultAsync();

            // With no match the result stays null and the second query is skipped, so callers get
            // null rather than a DTO without backing.
            if (entity != null)
            {
                // Backing rows are loaded in a separate round trip, keyed by the datastore Id
                // found above.
                var deviceBacking = await _context.VDataStoreDeviceBacking
                    .Where(x => x.VDataStoreId == entity.Id)
                    .ToListAsync();

                // Capacity is cast to long to fit the DTO field.
                entity.DeviceBacking = deviceBacking.Select(x => new Pelbefen.Web.DTO.Virtualization.DataStoreDeviceBackingDto
                {
                    DeviceDisplayName = x.DeviceDisplayName,
                    CapacityInMegabytes = (long)x.CapacityInMegabytes,
                    Uuid = x.Uuid
                }).ToList();
            }

            return entity;
        }

        public async Task<VDataStore> GetAsyncByKey(string key)
        {
            var query = GetEntityRepository().Where(x => (x.IdentificationKey + "").ToUpper() == key.ToUpper());
            // Uses a default DataQuery and returns the first item of Data, or null when nothing
            // matched.
            return (await this.GetAllAsync(query, new DataQuery())).Data.FirstOrDefault();
        }

        public async Task<DataAccessResult<VDataStore>> GetAllForVIElement(Guid vIElementId)
        {
            // Keeps datastores with at least one link row for the element; because the filter runs
            // over datastores, one linked twice still appears once.
            var query = GetEntityRepository().Where(x => x.VInfrastructureElementDataStore.Any(x => x.VInfrastructureElementId == vIElementId));
            return await this.GetAllAsync(query, new DataQuery());
        }

        public async Task<List<VDataStore>> GetAllForVIElementList(Guid vIElementId)
        {
            var query = GetEntityRepository().Where(x => x.VInfrastructureElementDataStore.Any(x => x.VInfrastructureElementId == vIElementId));
            // Same filter as GetAllForVIElement, but returns only the materialized Data list.
            return (await this.GetAllAsync(query, new DataQuery())).Data.ToList();
        }
    }
}
