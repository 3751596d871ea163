/*
 * Reads physical inventory sheet items through EF Core, either as domain items via the shared base
 * query or as flattened grid rows. GetAllAsync narrows the items to one sheet header when an id is
 * given and hands the rest to the base class. GetAllForGridAsync applies the same header narrowing
 * and registers custom filter and sort providers before building the request. It then sorts,
 * filters, pages and projects the rows, and counts the filtered rows separately for the pager.
 * ApplyDataSourceRequestFilter supplies the providers for the three grid columns that are computed
 * from related entities.
 */
using AutoMapper;
using Kendo.Mvc;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.DataAccess.Entities.Models.PhysicalInventory;
using Pelbefen.Domain.Entities.PhysicalInventory;
using Pelbefen.Web.DTO.CMDB.PhysicalInventory;
using Pelbefen.Web.DTO.CMDB.PhysicalInventory.Queries;
using System.Linq.Expressions;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories.PhysicalInventory
{
    /// <summary>
    /// Ties the domain PhysicalInventorySheetItem to its EF entity PhysicalInventorySheetItemEF for
    /// the shared CRUD base.
    /// </summary>
    public class PhysicalInventorySheetItemRepository : CRUDDAORepository<PhysicalInventorySheetItem, PhysicalInventorySheetItemEF>
    {
        public PhysicalInventorySheetItemRepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Gives the base class the DbSet its inherited queries run against.
        /// </summary>
        protected override DbSet<PhysicalInventorySheetItemEF> GetEntityRepository()
        {
            return _context.PhysicalInventorySheetItem;
        }
        public async Task<DataAccessResult<PhysicalInventorySheetItem>> GetAllAsync(GetPhysicalInventorySheetItemListQuery dataQuery)
        {
            IQueryable<PhysicalInventorySheetItemEF> queryable = _context.PhysicalInventorySheetItem;

            // Without a header id, every item goes to the base query unrestricted.
            if (dataQuery.InventoryHeaderId.HasValue)
            {
                queryable = queryable.Where(x => x.PhysicalInventorySheetHeaderId == dataQuery.InventoryHeaderId.Value);
            }

            return await base.GetAllAsync(queryable, dataQuery);
        }

        public async Task<DataAccessResult<PhysicalInventorySheetItemGridInlineDto>> GetAllForGridAsync(DataQuery dataQuery)
        {
            IQueryable<PhysicalInventorySheetItemEF> baseQuery = _context.PhysicalInventorySheetItem;

            // exact header selection
            if (dataQuery is GetPhysicalInventorySheetItemGridInlineListQuery dq && dq?.InventoryHeaderId != null)
            {
                // Any other DataQuery type, or a null header id, leaves the query unrestricted.
                baseQuery = baseQuery.Where(x => x.PhysicalInventorySheetHeaderId == dq.InventoryHeaderId.Value);
            }

            var filterBuilder = new DataFilterBuilder<PhysicalInventorySheetItemEF>();
            filterBuilder = ApplyDataSourceRequestFilter(filterBuilder);
            filterBuilder.BuildAndApply(dataQuery.DataSourceRequest);

            // Example: Page 3 with PageSize 20 gives skip 40, and Page 0 is clamped like Page 1 to
            // skip 0; a PageSize of 0 or a missing request skips nothing and takes int.MaxValue,
            // returning every row.
            var pageSize = dataQuery.DataSourceRequest?.PageSize ?? 0;
            var skip = pageSize > 0 ? Math.Max(dataQuery.DataSourceRequest!.Page - 1, 0) * pageSize : 0;

            // Sorting, filtering and includes come before Skip/Take so a page holds the sorted,
            // filtered rows; AssetType picks the name entry whose language code equals the
            // context's UserLanguage.
            var list = await baseQuery
                .ApplySorts(dataQuery.DataSourceRequest?.Sorts)
                .ApplyFilter(dataQuery.DataSourceRequest?.Filters)
                .ApplyIncludes(dataQuery.With)
                .Skip(skip)
                .Take(pageSize > 0 ? pageSize : int.MaxValue)
                .Select(x => new PhysicalInventorySheetItemGridInlineDto
                {
                    Id = x.Id,
                    AssetName = x.AssetName,
                    AssetInventoryNo = x.AssetInventoryNo,
                    AssetType = x.AssetType.Name.Entries.FirstOrDefault(x => x.LanguageCode == _context.UserLanguage)!.Text,
                    AssetLocation = x.AssetLocationStructure.FullPathName,
                    SheetLocation = x.PhysicalInventorySheetHeader.LocationStructure.FullPathName
                })
                .ToListAsync().ConfigureAwait(false);

            var result = new DataAccessResult<PhysicalInventorySheetItemGridInlineDto>(list);
            // The count reuses the filters and includes but skips sorting and paging, so it
            // reports all matching rows rather than the page size.
            result.SetTotalCount(await baseQuery.ApplyFilter(dataQuery.DataSourceRequest?.Filters).ApplyIncludes(dataQuery.With).CountAsync().ConfigureAwait(false));
            return result;
        }

        private DataFilterBuilder<PhysicalInventorySheetItemEF> ApplyDataSourceRequestFilter(DataFilterBuilder<PhysicalInventorySheetItemEF> filterBuilder)
        {
            // Runs for each filter descriptor; a null value becomes an empty string, and both
            // sides are upper-cased so matching ignores case. Any operator other than Contains
            // yields the negated "does not contain" expression.
            filterBuilder.AddFilterProvider(x => {
                var value = (x.Value?.ToString() ?? "").ToUpper();
                if (x.Member == "AssetType")
                {
                    if (x.Operator == FilterOperator.Contains)
                    {
                        Expression<Func<PhysicalInventorySheetItemEF, bool>> expr1 = y => y.AssetType.Name.Entries.First(x => x.LanguageCode == _context.UserLanguage)!.Text.ToUpper().Contains(value);
                        return expr1;
                    }

                    Expression<Func<PhysicalInventorySheetItemEF, bool>> expr = y => !y.AssetType.Name.Entries.First(x => x.LanguageCode == _context.UserLanguage)!.Text.ToUpper().Contains(value);
                    return expr;
                }
                else if (x.Member == "AssetLocation") {
                    if (x.Operator == FilterOperator.Contains)
                    {
                        Expression<Func<PhysicalInventorySheetItemEF, bool>> expr1 = y => y.AssetLocationStructure.FullPathName.ToUpper().Contains(value);
                        return expr1;
                    }

                    Expression<Func<PhysicalInventorySheetItemEF, bool>> expr = y => !y.AssetLocationStructure.FullPathName.ToUpper().Contains(value);
                    return expr;
                }
                else if(x.Member == "SheetLocation") {
                    if (x.Operator == FilterOperator.Contains)
                    {
                        Expression<Func<PhysicalInventorySheetItemEF, bool>> expr1 = y => y.PhysicalInventorySheetHeader.LocationStructure.FullPathName.ToUpper().Contains(value);
                        return expr1;
                    }

                    Expression<Func<PhysicalInventorySheetItemEF, bool>> expr = y => !y.PhysicalInventorySheetHeader.LocationStructure.FullPathName.ToUpper().Contains(value);
                    return expr;
                }

                // Members other than the three computed columns get null from this provider.
                return null;
            });
            // Only the two location columns get sort keys here; AssetType and other members get
            // null.
            filterBuilder.AddSortProvider((x) =>
            {
                if (x.Member == "AssetLocation")
                {
                    return y => y.AssetLocationStructure.FullPathName;
                }
                else if (x.Member == "SheetLocation")
                {
                    return y => y.PhysicalInventorySheetHeader.LocationStructure.FullPathName;
                }
                
                
                    return null;
            });
                // Hands back the same builder instance it was given, now carrying both providers.
                return filterBuilder;
        }

    }

}
