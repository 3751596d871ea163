/*
 * Reads warehouse inventory rows for the domain layer, skipping rows that have a RemovedDate.
 * Entity rows are turned into domain objects by copying fields one by one, with AutoMapper used
 * only for the Product and Warehouse navigations. The paged query in GetAllAsync narrows a base
 * query, registers custom filter and sort expressions for three grid columns, then passes the
 * query to the generic CRUD base. The other lookups filter by warehouse, product or row id.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Warehouses;
using Pelbefen.Utilities.DataQueries;
using System.Linq.Expressions;

namespace Pelbefen.DataAccess.Core.Repositories;

/// <summary>
/// Binds the generic CRUD base to the WarehouseInventory set on the shared EntityContext.
/// </summary>
public class WarehouseInventoryDAORepository(EntityContext context, IMapper mapper) : CRUDDAORepository<WarehouseInventory, WarehouseInventoryEF>(context, mapper)
{
    protected override DbSet<WarehouseInventoryEF> GetEntityRepository() => _context.WarehouseInventory;

    public async Task<DataAccessResult<WarehouseInventory>> GetAllAsync(DataQuery dataQuery, Guid? warehouseId = null, bool onlyNonAssetProducts = false)
    {
        // Removed rows are excluded before any optional filter, so later Where calls only narrow
        // it further.
        var baseQuery = GetEntityRepository().Where(x => !x.RemovedDate.HasValue);

        if (warehouseId.HasValue)
            baseQuery = baseQuery.Where(x => x.WarehouseId == warehouseId);

        if (onlyNonAssetProducts)
            baseQuery = baseQuery.Where(x => !x.Product.ProductType.AssetTypeId.HasValue);

        // The builder receives the custom column handling from ApplyDataSourceRequestFilter before
        // BuildAndApply reads the request's DataSourceRequest.
        var filterBuilder = new DataFilterBuilder<WarehouseInventoryEF>();
        filterBuilder = ApplyDataSourceRequestFilter(filterBuilder);
        filterBuilder.BuildAndApply(dataQuery.DataSourceRequest);
        return await base.GetAllAsync(baseQuery, dataQuery);
    }

    public async Task<List<WarehouseInventory>> GetAllByWarehouseAndProductIdsAsync(Guid warehouseId, List<Guid> ids)
    {
        var efResult = await GetEntityRepository()
            .Include(x => x.Product)
            .Where(x => !x.RemovedDate.HasValue && x.WarehouseId == warehouseId && ids.Contains(x.ProductId)).ToListAsync();

        return efResult.ConvertAll(x => EfToDo(x));
    }

    public async Task<List<WarehouseInventory>> GetAllByProductIdsAsync(List<Guid> ids)
    {
        var efResult = await GetEntityRepository()
            .Where(x => !x.RemovedDate.HasValue && ids.Contains(x.ProductId)).ToListAsync();

        return efResult.ConvertAll(x => EfToDo(x));
    }

    public async Task<Guid?> GetWarehouseInventoryProductId(Guid warehouseInventoryId)
    {
        // Unlike the other queries, this one does not exclude removed rows.
        var result = await _context.WarehouseInventory
            .Where(x => x.Id == warehouseInventoryId)
            .Select(x => x.ProductId)
            .FirstOrDefaultAsync();

        // FirstOrDefaultAsync returns Guid.Empty when no row matches, and that value is turned
        // into null here.
        return result != default ? result : null;
    }

    /// <summary>
    /// Navigation properties go through AutoMapper; every scalar and audit field is copied
    /// directly.
    /// </summary>
    private WarehouseInventory EfToDo(WarehouseInventoryEF ef) => new()
    {
        Id = ef.Id,
        WarehouseId = ef.WarehouseId,
        Warehouse = mapper.Map<Domain.Entities.Warehouses.Warehouse>(ef.Warehouse),
        ProductId = ef.ProductId,
        Product = mapper.Map<Domain.Entities.Products.Product>(ef.Product),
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
        UpdatedBy = ef.UpdatedBy,
        UpdatedByUserId = ef.UpdatedByUserId,
        UpdatedDate = ef.UpdatedDate,
        RemovedBy = ef.RemovedBy,
        RemovedByUserId = ef.RemovedByUserId,
        RemovedDate= ef.RemovedDate
    };

    private DataFilterBuilder<WarehouseInventoryEF> ApplyDataSourceRequestFilter(DataFilterBuilder<WarehouseInventoryEF> filterBuilder)
    {
        filterBuilder.AddFilterProvider(new DataFilterBuilder<WarehouseInventoryEF>.FilterExpressionProvider(x =>
        {
            // A null filter value becomes an empty search term, and both sides are upper-cased, so
            // matching ignores case. For example, "ab" becomes "AB".
            var searchTerm = (x.Value?.ToString() ?? "").ToUpper();

            if (x.Member == "ProductIdentifier")
            {
                if (x.Operator == Kendo.Mvc.FilterOperator.Contains)
                    return y => (y.Product.Identifier + "").ToUpper().Contains(searchTerm);

                // Any operator other than Contains is treated as its negation, "does not contain".
                return y => !(y.Product.Identifier + "").ToUpper().Contains(searchTerm);
            }
            if (x.Member == "ProductName")
            {
                if (x.Operator == Kendo.Mvc.FilterOperator.Contains)
                    return y => y.Product.Name.Entries.First(x => x.LanguageCode == _context.UserLanguage).Text.ToUpper().Contains(searchTerm);

                return y => !y.Product.Name.Entries.First(x => x.LanguageCode == _context.UserLanguage).Text.ToUpper().Contains(searchTerm);
            }
            if (x.Member == "WarehouseName")
            {
                if (x.Operator == Kendo.Mvc.FilterOperator.Contains)
                    return y => y.Warehouse.Name.Entries.First(x => x.LanguageCode == _context.UserLanguage).Text.ToUpper().Contains(searchTerm);

                return y => !y.Warehouse.Name.Entries.First(x => x.LanguageCode == _context.UserLanguage).Text.ToUpper().Contains(searchTerm);
            }

            // Returning null means this provider gives no expression for any other column.
            return null;
        }));

        filterBuilder.AddSortProvider(new DataFilterBuilder<WarehouseInventoryEF>.SortExpressionProvider(x =>
        {
            // Sorting uses the same column values as the filter above, including the UserLanguage
            // name entry.
            if (x.Member == "ProductIdentifier")
                return y => y.Product.Identifier;
            if (x.Member == "ProductName")
                return y => y.Product.Name.Entries.First(x => x.LanguageCode == _context.UserLanguage).Text;
            if (x.Member == "WarehouseName")
                return y => y.Warehouse.Name.Entries.First(x => x.LanguageCode == _context.UserLanguage).Text;

            return null;
        }));

        return filterBuilder;
    }
}
