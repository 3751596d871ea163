/*
 * Reads warehouse inventory locations that have not been removed, ordered by name and optionally
 * limited to one warehouse, then passes the query to the base class GetAllAsync for the result. It
 * also registers custom filter and sort expressions for a WarehouseName member. These resolve that
 * member to the warehouse's name text in the context's UserLanguage.
 */
using AutoMapper;
using Kendo.Mvc;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Warehouses; // Domain namespace
using Pelbefen.Utilities.DataQueries;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class WarehouseInventoryLocationDAORepository : CRUDDAORepository<WarehouseInventoryLocation, WarehouseInventoryLocationEF>
    {
        public WarehouseInventoryLocationDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DbSet<WarehouseInventoryLocationEF> GetEntityRepository()
        {
            return _context.WarehouseInventoryLocation;
        }

        public async Task<DataAccessResult<WarehouseInventoryLocation>> GetAllAsync(DataQuery dataQuery, Guid? warehouseId = null)
        {
            // Rows with a RemovedDate are excluded first, and ordering by Name is applied before
            // any further Where.
            var query = GetEntityRepository()
                .Where(x => !x.RemovedDate.HasValue)
                .OrderBy(x => x.Name)
                .AsQueryable();

            // A null warehouseId leaves locations from every warehouse in the query.
            if (warehouseId.HasValue)
            {
                query = query.Where(x => x.WarehouseId == warehouseId);
            }

            // The builder gets the WarehouseName providers and then works on
            // dataQuery.DataSourceRequest, not on query.
            var dataFilterBuilder = new DataFilterBuilder<WarehouseInventoryLocationEF>();
            dataFilterBuilder = ApplyDataSourceRequestFilter(dataFilterBuilder);
            dataFilterBuilder.BuildAndApply(dataQuery.DataSourceRequest);

            // The base overload receives the pre-filtered, ordered query together with dataQuery
            // and produces the result.
            return await base.GetAllAsync(query, dataQuery);
        }

        // --- Mappers ---

        private WarehouseInventoryLocation EfToDo(WarehouseInventoryLocationEF ef)
        {
            // Besides the warehouse, code and tree fields, the full create, update and removal
            // audit trail is copied.
            return new WarehouseInventoryLocation
            {
                Id = ef.Id,
                WarehouseId = ef.WarehouseId,
                Warehouse = mapper.Map<Warehouse>(ef.Warehouse),
                Code = ef.Code,
                Name = ef.Name,
                ParentId = ef.ParentId,
                ChildCount = ef.ChildCount,
                CreatedBy = ef.CreatedBy,
                CreatedByUserId = ef.CreatedByUserId,
                CreatedDate = ef.CreatedDate,
                UpdatedBy = ef.UpdatedBy,
                UpdatedByUserId = ef.UpdatedByUserId,
                UpdatedDate = ef.UpdatedDate,
                RemovedBy = ef.RemovedBy,
                RemovedByUserId = ef.RemovedByUserId,
                RemovedDate = ef.RemovedDate
            };
        }

        private DataFilterBuilder<WarehouseInventoryLocationEF> ApplyDataSourceRequestFilter(DataFilterBuilder<WarehouseInventoryLocationEF> filterBuilder)
        {
            filterBuilder.AddFilterProvider(new DataFilterBuilder<WarehouseInventoryLocationEF>.FilterExpressionProvider(x =>
            {
                // A null filter value becomes an empty string. Both sides are uppercased so the
                // match ignores case: for example, "main" becomes "MAIN" and matches a warehouse
                // named "Main Store".
                var value = (x.Value?.ToString() ?? "").ToUpper();

                // The expressions read the first name entry whose LanguageCode equals the
                // context's UserLanguage.
                if (x.Member == "WarehouseName")
                {
                    // Contains keeps matching rows, and every other operator on this member
                    // produces the negated match.
                    if (x.Operator == FilterOperator.Contains)
                        return y => y.Warehouse.Name.Entries.First(x => x.LanguageCode == _context.UserLanguage).Text.ToUpper().Contains(value);
                    return y => !y.Warehouse.Name.Entries.First(x => x.LanguageCode == _context.UserLanguage).Text.ToUpper().Contains(value);
                }
                // Returning null adds no custom expression for any other member.
                return null;
            }));

            filterBuilder.AddSortProvider(new DataFilterBuilder<WarehouseInventoryLocationEF>.SortExpressionProvider(x =>
            {
                // Sorting by WarehouseName orders by the same localized name text used in the
                // filter.
                if (x.Member == "WarehouseName")
                    return y => y.Warehouse.Name.Entries.First(x => x.LanguageCode == _context.UserLanguage).Text;
                return null;
            }));
            // The same builder is returned after both providers are registered on it.
            return filterBuilder;
        }
    }
}
