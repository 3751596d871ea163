/*
 * Maps warehouse inventory relations between the domain model and the EF entity, and runs the
 * queries for them. Writes go through DoToEf, which copies only scalar columns onto a new or
 * tracked entity. GetAllByInventoryIdsAsync converts rows back through EfToDo, which also maps the
 * two navigations with the injected mapper. The list query is narrowed by optional ids and an
 * asset flag, then handed to the base GetAllAsync. Before that, a filter builder is given the
 * location-name and product-name filter and sort providers and applied to the Kendo request.
 */
using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Warehouses;
using Pelbefen.Utilities.DataQueries;
using System.Linq.Expressions;
using Kendo.Mvc;
using Pelbefen.Web.DTO.Warehouse.Queries;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class WarehouseInventoryRelationDAORepository : CRUDDAORepository<WarehouseInventoryRelation, WarehouseInventoryRelationEF>
    {
        public WarehouseInventoryRelationDAORepository(EntityContext context, IMapper mapper) : base(context, mapper) { }

        protected override DbSet<WarehouseInventoryRelationEF> GetEntityRepository()
        {
            return _context.WarehouseInventoryRelation;
        }

        /// <summary>
        /// ValueTask from DbSet.AddAsync is converted with AsTask to fit the Task-returning
        /// override.
        /// </summary>
        public override Task AddAsync(WarehouseInventoryRelation dao)
        {
            var ef = DoToEf(dao, new WarehouseInventoryRelationEF());
            return GetEntityRepository().AddAsync(ef).AsTask();
        }

        /// <summary>
        /// Changes land on the entity FindAsync returns, which the context tracks, so no Update
        /// call is made; an unknown Id is silently ignored.
        /// </summary>
        public override async Task EditAsync(WarehouseInventoryRelation dao)
        {
            var ef = await GetEntityRepository().FindAsync(dao.Id);
            if (ef != null)
            {
                DoToEf(dao, ef);
            }
        }

        /// <summary>
        /// Removed rows are always excluded and results start ordered by CreatedDate; each null id
        /// argument simply skips its filter.
        /// </summary>
        public async Task<DataAccessResult<WarehouseInventoryRelation>> GetAll(Guid? warehouseInventoryId, Guid? warehouseInventoryLocationId, DataQuery dataQuery)
        {
            var subQuery = GetEntityRepository()
                .Where(x => !x.RemovedDate.HasValue)
                .OrderBy(x => x.CreatedDate)
                .AsQueryable();

            if (warehouseInventoryId is not null) subQuery = subQuery.Where(x => x.WarehouseInventoryId == warehouseInventoryId);
            if (warehouseInventoryLocationId is not null) subQuery = subQuery.Where(x => x.WarehouseInventoryLocationId == warehouseInventoryLocationId);
            
            // Only the list-query subtype carries OnlyNonAssetProducts; when set, rows whose
            // product type has any AssetTypeId are dropped.
            if (dataQuery is GetWarehouseInventoryRelationListQuery productListQuery && productListQuery.OnlyNonAssetProducts)
            {
                subQuery = subQuery.Where(x => x.WarehouseInventory.Product.ProductType.AssetTypeId == null);
            }


            // The providers are registered before BuildAndApply so filter and sort descriptors for
            // the two computed DTO columns can be resolved.
            var filterBuilder = new DataFilterBuilder<WarehouseInventoryRelationEF>();
            filterBuilder = ApplyDataSourceRequestFilter(filterBuilder);
            filterBuilder.BuildAndApply(dataQuery.DataSourceRequest);

            return await GetAllAsync(subQuery, dataQuery);
        }

        public async Task<DataAccessResult<WarehouseInventoryRelation>> GetAsNoTrackingAsync(List<Guid> ids)
        {
            // Reads bypass change tracking, and an empty DataQuery supplies default paging and
            // filtering to GetAsync.
            var query = GetEntityRepository();
            return await GetAsync(query.AsNoTracking(), ids, new DataQuery());
        }

        public async Task<List<WarehouseInventoryRelation>> GetAllByInventoryIdsAsync(List<Guid> ids)
        {
            // Removed rows are skipped; the id list goes into a Contains predicate, so an empty
            // list returns an empty result.
            var results = await GetEntityRepository()
                .Where(x => !x.RemovedDate.HasValue && ids.Contains(x.WarehouseInventoryId))
                .ToListAsync();

            return results.ConvertAll(x => EfToDo(x));
        }

        /// <summary>
        /// Navigations are mapped only if they were loaded on the entity; RemovedDate is not
        /// carried over to the domain object.
        /// </summary>
        private WarehouseInventoryRelation EfToDo(WarehouseInventoryRelationEF ef) => new()
        {
            Id = ef.Id,
            WarehouseInventoryId = ef.WarehouseInventoryId,
            WarehouseInventory = mapper.Map<WarehouseInventory>(ef.WarehouseInventory),
            WarehouseInventoryLocationId = ef.WarehouseInventoryLocationId,
            WarehouseInventoryLocation = mapper.Map<WarehouseInventoryLocation>(ef.WarehouseInventoryLocation),
            QuantityOnHand = ef.QuantityOnHand,
            QuantityReserved = ef.QuantityReserved,
            QuantityAvailable = ef.QuantityAvailable,
            Unit = ef.Unit,
            NetPrice = ef.NetPrice,
            GrossPrice = ef.GrossPrice,
            VATRate = ef.VATRate,
            NetValue = ef.NetValue,
            GrossValue = ef.GrossValue,
            SerialNumbers = ef.SerialNumbers,

            CreatedBy = ef.CreatedBy,
            CreatedByUserId = ef.CreatedByUserId,
            CreatedDate = ef.CreatedDate,
        };

        /// <summary>
        /// Navigation properties and RemovedDate are never written; in EditAsync the Id is
        /// reassigned with the value it was found by.
        /// </summary>
        private WarehouseInventoryRelationEF DoToEf(WarehouseInventoryRelation _do, WarehouseInventoryRelationEF ef)
        {
            ef.Id = _do.Id;
            ef.WarehouseInventoryId = _do.WarehouseInventoryId;
            ef.WarehouseInventoryLocationId = _do.WarehouseInventoryLocationId;
            ef.QuantityOnHand = _do.QuantityOnHand;
            ef.QuantityReserved = _do.QuantityReserved;
            ef.QuantityAvailable = _do.QuantityAvailable;
            ef.Unit = _do.Unit;
            ef.NetPrice = _do.NetPrice;
            ef.GrossPrice = _do.GrossPrice;
            ef.VATRate = _do.VATRate;
            ef.NetValue = _do.NetValue;
            ef.GrossValue = _do.GrossValue;
            ef.SerialNumbers = _do.SerialNumbers;

            ef.CreatedBy = _do.CreatedBy;
            ef.CreatedByUserId = _do.CreatedByUserId;
            ef.CreatedDate = _do.CreatedDate;

            return ef;
        }

        public async Task<Guid?> GetWarehouseInventoryRelationProductId(Guid warehouseInventoryRelationId)
        {
            var productId = await _context.WarehouseInventoryRelation
                .Where(x => x.Id == warehouseInventoryRelationId)
                .Select(x => x.WarehouseInventory.ProductId)
                .FirstOrDefaultAsync();
            // Both a missing row and a default ProductId come back as null, so callers cannot tell
            // those two cases apart.
            return productId != default ? productId : null;
        }

        private DataFilterBuilder<WarehouseInventoryRelationEF> ApplyDataSourceRequestFilter(DataFilterBuilder<WarehouseInventoryRelationEF> filterBuilder)
        {
            filterBuilder.AddFilterProvider(FilterExpressionProvider);
            filterBuilder.AddSortProvider(SortExpressionProvider);
            
            return filterBuilder;
        }

        /// <summary>
        /// Returns null for any member other than the two named DTO columns.
        /// </summary>
        private Expression<Func<WarehouseInventoryRelationEF, bool>> FilterExpressionProvider(FilterDescriptor x)
        {
            // Both sides are upper-cased for case-insensitive matching, e.g. "abc" becomes "ABC".
            // A null value becomes an empty string, so Contains matches every row and
            // DoesNotContain matches none.
            var filterValue = (x.Value?.ToString() ?? "").ToUpper();
            if (x.Member == nameof(Pelbefen.Web.DTO.Warehouse.WarehouseInventoryRelationDto.WarehouseInventoryLocationName))
            {
                // Only DoesNotContain is handled as a negation; any other operator is matched as
                // Contains.
                if (x.Operator != FilterOperator.DoesNotContain)
                {
                    return y => y.WarehouseInventoryLocation.Name.ToUpper().Contains(filterValue);
                }

                return y => !y.WarehouseInventoryLocation.Name.ToUpper().Contains(filterValue);
            }

            if (x.Member == nameof(Pelbefen.Web.DTO.Warehouse.WarehouseInventoryRelationDto.ProductName))
            {
                if (x.Operator != FilterOperator.DoesNotContain)
                {
                    // The product name is read from the name entry whose LanguageCode equals the
                    // context's UserLanguage.
                    return y => y.WarehouseInventory.Product.Name.Entries.First(x => x.LanguageCode == _context.UserLanguage).Text.ToUpper().Contains(filterValue);
                }

                return y => !y.WarehouseInventory.Product.Name.Entries.First(x => x.LanguageCode == _context.UserLanguage).Text.ToUpper().Contains(filterValue);
            }

            return null;
        }

        /// <summary>
        /// Supplies sort keys only for the two computed DTO columns; any other member yields null.
        /// </summary>
        private Expression<Func<WarehouseInventoryRelationEF, object>> SortExpressionProvider(SortDescriptor x)
        {
            if (x.Member == nameof(Pelbefen.Web.DTO.Warehouse.WarehouseInventoryRelationDto.WarehouseInventoryLocationName))
            {
                return y => y.WarehouseInventoryLocation.Name;
            }

            if (x.Member == nameof(Pelbefen.Web.DTO.Warehouse.WarehouseInventoryRelationDto.ProductName))
            {
                // Sorting uses the same user-language name entry as the product-name filter, so
                // the filtered and sorted text match.
                return y => y.WarehouseInventory.Product.Name.Entries.First(x => x.LanguageCode == _context.UserLanguage).Text;
            }

            return null;
        }
    }
}
