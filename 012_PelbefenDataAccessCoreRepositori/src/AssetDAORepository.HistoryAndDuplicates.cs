/*
 * Filters, audits and reads asset rows for one partial slice of the asset repository, all through
 * the shared `_context` and its `DralaDexId` scope. Report and tree-grid reads first build the
 * caller's permitted asset set with `CreateBaseQueryForGetAll` and then apply `DataSourceRequest`
 * filters, so the grid filters narrow an already access-checked query. Duplicate and date-value
 * reads choose an `AssetEF` column by name through reflection and expression trees. Other members
 * return single names, confirmation states or history rows; `PrepareAssetHistory` and
 * `EditAssetColor` only build or change objects and leave saving to the caller.
 */
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Shared;
using Pelbefen.Shared.DataFilters;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.Asset.TreeGrid;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class AssetDAORepository : CRUDDAORepository<Domain.Entities.AssetManagement.Assets.Asset, AssetEF>
    {
        /// <summary>
        /// Keeps assets whose day difference between two dates is at least `ThresholdValue`. Each
        /// side is either a system attribute mapped to an `AssetEF` date column or a custom
        /// attribute's `DateTimeValue`, and either side can be the current time instead.
        /// `EF.Functions.DateDiffDay(start, end)` counts day boundaries from start to end. For
        /// example, a left date 10 days before the right date gives 10, which passes a threshold of
        /// 7.
        /// </summary>
        private IQueryable<AssetEF> GetDateDifferenceGreaterOrEqualConditionQuery(IQueryable<AssetEF> query,
            AssetDataFilter assetFilter,
            AttributeDefinitionEF leftAttribute,
            AttributeDefinitionEF rightAttribute)
        {
            // Date diff >= Days
            if (assetFilter.LeftSubstractionAttributeId != null)
            {
                // Both sides are attributes. An asset qualifies only if it has a value row for
                // each definition, or if that side is a system attribute stored as a column.
                if (assetFilter.RightSubstractionAttributeId != null)
                {
                    // The ternary chain is translated to SQL. `leftAttribute` and `rightAttribute`
                    // are captured, so their codes act as query parameters. A code that matches
                    // none of the six columns falls through to the asset's first value row for
                    // that definition.
                    query = query.Where(x => (x.AttributeValues.Any(y => y.DefinitionId == assetFilter.LeftSubstractionAttributeId) || leftAttribute.SystemAttributeCode != null)
                    && (x.AttributeValues.Any(y => y.DefinitionId == assetFilter.RightSubstractionAttributeId) || rightAttribute.SystemAttributeCode != null)
                    && EF.Functions.DateDiffDay(
                        leftAttribute.SystemAttributeCode == Shared.SystemAttributeCode.AssetWarrantyExpired ? x.WarrantyExpired :
                        leftAttribute.SystemAttributeCode == Shared.SystemAttributeCode.AssetManufactureDate ? x.ManufactureDate :
                        leftAttribute.SystemAttributeCode == Shared.SystemAttributeCode.AssetPurchaseDate ? x.PurchaseDate :
                        leftAttribute.SystemAttributeCode == Shared.SystemAttributeCode.AssetLastReviewDate ? x.LastReviewDate :
                        leftAttribute.SystemAttributeCode == Shared.SystemAttributeCode.AssetNextReviewDate ? x.NextReviewDate :
                        leftAttribute.SystemAttributeCode == Shared.SystemAttributeCode.AssetLastSeenDate ? x.LastSeenDate :
                        x.AttributeValues.FirstOrDefault(y => y.DefinitionId == assetFilter.LeftSubstractionAttributeId).DateTimeValue,

                        rightAttribute.SystemAttributeCode == Shared.SystemAttributeCode.AssetWarrantyExpired ? x.WarrantyExpired :
                        rightAttribute.SystemAttributeCode == Shared.SystemAttributeCode.AssetManufactureDate ? x.ManufactureDate :
                        rightAttribute.SystemAttributeCode == Shared.SystemAttributeCode.AssetPurchaseDate ? x.PurchaseDate :
                        rightAttribute.SystemAttributeCode == Shared.SystemAttributeCode.AssetLastReviewDate ? x.LastReviewDate :
                        rightAttribute.SystemAttributeCode == Shared.SystemAttributeCode.AssetNextReviewDate ? x.NextReviewDate :
                        rightAttribute.SystemAttributeCode == Shared.SystemAttributeCode.AssetLastSeenDate ? x.LastSeenDate :
                        x.AttributeValues.FirstOrDefault(y => y.DefinitionId == assetFilter.RightSubstractionAttributeId).DateTimeValue
                    ) >= assetFilter.ThresholdValue);
                }
                else if (assetFilter.LeftSubstractionAttributeId != null)
                {
                    // The left side is an attribute and the right side is "now". If
                    // `RightSubstractionAttributeDateTimeNow` is null here, the query is returned
                    // without this condition.
                    if (assetFilter.RightSubstractionAttributeDateTimeNow != null)
                    {
                        // Here the check requires a non-null `DateTimeValue`, not only an existing
                        // row. Now is passed as the start, so the result is the number of days
                        // from today to the left date. For example, a next review 30 days ahead
                        // gives 30.
                        query = query.Where(x => (x.AttributeValues.FirstOrDefault(y => y.DefinitionId == assetFilter.LeftSubstractionAttributeId).DateTimeValue != null || leftAttribute.SystemAttributeCode != null)
                        && EF.Functions.DateDiffDay(DateTime.Now,
                        leftAttribute.SystemAttributeCode == Shared.SystemAttributeCode.AssetWarrantyExpired ? x.WarrantyExpired :
                        leftAttribute.SystemAttributeCode == Shared.SystemAttributeCode.AssetManufactureDate ? x.ManufactureDate :
                        leftAttribute.SystemAttributeCode == Shared.SystemAttributeCode.AssetPurchaseDate ? x.PurchaseDate :
                        leftAttribute.SystemAttributeCode == Shared.SystemAttributeCode.AssetLastReviewDate ? x.LastReviewDate :
                        leftAttribute.SystemAttributeCode == Shared.SystemAttributeCode.AssetNextReviewDate ? x.NextReviewDate :
                        leftAttribute.SystemAttributeCode == Shared.SystemAttributeCode.AssetLastSeenDate ? x.LastSeenDate :
                        x.AttributeValues.FirstOrDefault(y => y.DefinitionId == assetFilter.LeftSubstractionAttributeId).DateTimeValue
                        ) >= assetFilter.ThresholdValue);
                    }
                }
            }
            else if (assetFilter.LeftSubstractionAttributeDateTimeNow != null)
            {
                // The left side is "now" and the right side is an attribute. The count runs from
                // the right date to today. For example, a last-seen date 5 days ago gives 5.
                if (assetFilter.RightSubstractionAttributeId != null)
                {
                    query = query.Where(x => (x.AttributeValues.Any(y => y.DefinitionId == assetFilter.RightSubstractionAttributeId) || rightAttribute.SystemAttributeCode != null)
                    && EF.Functions.DateDiffDay(
                        rightAttribute.SystemAttributeCode == Shared.SystemAttributeCode.AssetWarrantyExpired ? x.WarrantyExpired :
                        rightAttribute.SystemAttributeCode == Shared.SystemAttributeCode.AssetManufactureDate ? x.ManufactureDate :
                        rightAttribute.SystemAttributeCode == Shared.SystemAttributeCode.AssetPurchaseDate ? x.PurchaseDate :
                        rightAttribute.SystemAttributeCode == Shared.SystemAttributeCode.AssetLastReviewDate ? x.LastReviewDate :
                        rightAttribute.SystemAttributeCode == Shared.SystemAttributeCode.AssetNextReviewDate ? x.NextReviewDate :
                        rightAttribute.SystemAttributeCode == Shared.SystemAttributeCode.AssetLastSeenDate ? x.LastSeenDate :
                        x.AttributeValues.FirstOrDefault(y => y.DefinitionId == assetFilter.RightSubstractionAttributeId).DateTimeValue,
                        DateTime.Now
                    ) >= assetFilter.ThresholdValue);
                }
            }

            // If no id or "now" flag combination matched, the input query comes back unchanged.
            return query;
        }

        /// <summary>
        /// Builds a history row without adding it to the context. The change type decides which
        /// single date and user pair is set: Create, Delete or Update. Any other change type leaves
        /// all six null. Timestamps are UTC, and the row takes the scope from
        /// `_context.DralaDexId`.
        /// </summary>
        private Pelbefen.DataAccess.Entities.Models.AssetHistoryEF PrepareAssetHistory(Guid assetId, Guid? attributeId, Guid? oldId, string oldText, Guid? newId, string newText, AttributeChangeType changeType, Guid? callingUserId)
        {
            var assetHistoryEF = new Pelbefen.DataAccess.Entities.Models.AssetHistoryEF()
            {
                Id = Guid.NewGuid(),
                DralaDexId = _context.DralaDexId,
                AssetId = assetId,
                AttributeDefinitionId = attributeId,
                OldValueText = oldText,
                OldValueId = oldId,
                NewValueText = newText,
                NewValueId = newId,
                CreatedDate = changeType == AttributeChangeType.Create ? DateTime.UtcNow : null,
                RemovedDate = changeType == AttributeChangeType.Delete ? DateTime.UtcNow : null,
                ModifiedAt = changeType == AttributeChangeType.Update ? DateTime.UtcNow : null,
                CreatedById = changeType == AttributeChangeType.Create ? callingUserId : null,
                RemovedById = changeType == AttributeChangeType.Delete ? callingUserId : null,
                ModifiedById = changeType == AttributeChangeType.Update ? callingUserId : null,
            };
            return assetHistoryEF;

        }

        /// <summary>
        /// Returns the name of the location structure, or null when no row has this id.
        /// </summary>
        private async Task<string> QueryLocationStructureName(Guid id)
        {
            return await _context.LocationStructure.Where(x => x.Id == id).Select(x => x.Name).FirstOrDefaultAsync();
        }

        /// <summary>
        /// Returns the name of the organizational structure, or null when the id is unknown.
        /// </summary>
        private async Task<string> QueryOrganizationalStructureName(Guid id)
        {
            return await _context.OrganizationalStructure.Where(x => x.Id == id).Select(x => x.Name).FirstOrDefaultAsync();
        }

        /// <summary>
        /// Returns the name of the organization, or null when the id is unknown.
        /// </summary>
        private async Task<string> QueryOrganizationName(Guid id)
        {
            return await _context.Organization.Where(x => x.Id == id).Select(x => x.Name).FirstOrDefaultAsync();
        }

        /// <summary>
        /// Finds the definition carrying the given system attribute code. If several match, the
        /// first row the database returns wins.
        /// </summary>
        private async Task<Guid?> QueryAttributeDefinitionId(Guid code)
        {
            return await _context.AttributeDefinition.Where(x => x.SystemAttributeCode == code).Select(x => x.Id).FirstOrDefaultAsync();
        }


        /// <summary>
        /// Returns the asset's name, or null when no asset has this id.
        /// </summary>
        private async Task<string> QueryAssetName(Guid id)
        {
            return await _context.Asset.Where(x => x.Id == id).Select(x => x.Name).FirstOrDefaultAsync();
        }
        public async Task<bool> ExistsWithIgnoreQueryFilters(Guid id)
        {
            // Query filters are switched off so that filtered-out rows, such as removed ones,
            // still count. The DralaDexId condition is added again by hand so the check stays
            // within the current scope.
            return await GetEntityRepository().IgnoreQueryFilters().Where(x => x.DralaDexId == _context.DralaDexId).AnyAsync(x => x.Id == id);
        }

        /// <summary>
        /// Returns one item per permitted, filtered asset with the named column's value as text.
        /// Values are not grouped or counted here, so spotting duplicates is left to the caller.
        /// Null column values stay null.
        /// </summary>
        public async Task<List<AMReportAssetDuplicateItem>> GetAssetDuplicateDataByProperty(
            string property,
            DataQuery dataQuery,
            Guid userId,
            List<AssetDataAccessLevel> accessLevels)
        {
            var baseQuery = QueryableExtensions.ApplyFilter(
                await CreateBaseQueryForGetAll(dataQuery, userId, accessLevels),
                dataQuery.DataSourceRequest?.Filters
            );

            // `GetProperty` needs the exact, case-sensitive name of a public instance property.
            // Any other name ends in the `ArgumentException`.
            var propInfo = typeof(AssetEF).GetProperty(property);
            if (propInfo == null)
                throw new ArgumentException($"Property '{property}' does not exist on type '{nameof(AssetEF)}'.");

            // Generate a dynamic Select() expression
            var parameter = System.Linq.Expressions.Expression.Parameter(typeof(AssetEF), "x");
            var propertyAccess = System.Linq.Expressions.Expression.Property(parameter, propInfo);
            var lambda = System.Linq.Expressions.Expression.Lambda(propertyAccess, parameter);

            // Use reflection to call the generic Select method
            var selectMethod = typeof(Queryable).GetMethods().First(m => m.Name == "Select" && m.GetParameters().Length == 2)
                .MakeGenericMethod(typeof(AssetEF), propInfo.PropertyType);

            // The generic `Select` is invoked with the runtime property type. The result is then
            // viewed as `IQueryable<object>` so the rest of the method does not depend on that
            // type.
            var expandedQuery = (IQueryable<object>)selectMethod.Invoke(null, new object[] { baseQuery, lambda });

            // Enumerate query and extract property values
            var results = expandedQuery
                .ToList()
                .Select(value => new AMReportAssetDuplicateItem
                {
                    Property = property,
                    Value = value?.ToString() 
                })
                .ToList();

            return results;
        }

        /// <summary>
        /// Reads one date column of one asset, chosen by name. The result is null when the asset
        /// does not exist or the column is empty.
        /// </summary>
        public async Task<DateTime?> GetAssetDateTimePropertyValue(Guid assetId, string property)
        {
            var propInfo = typeof(AssetEF).GetProperty(property);
            if (propInfo == null)
                throw new ArgumentException($"Property '{property}' does not exist on type '{nameof(AssetEF)}'.");

            // Generate a dynamic Select() expression
            var parameter = System.Linq.Expressions.Expression.Parameter(typeof(AssetEF), "x");
            var propertyAccess = System.Linq.Expressions.Expression.Property(parameter, propInfo);
            var lambda = System.Linq.Expressions.Expression.Lambda(propertyAccess, parameter);

            var selectMethod = typeof(Queryable).GetMethods().First(m => m.Name == "Select" && m.GetParameters().Length == 2)
                .MakeGenericMethod(typeof(AssetEF), propInfo.PropertyType);

            var baseQuery = _context.Asset.Where(x => x.Id == assetId);

            // This cast succeeds only when the chosen property is declared as `DateTime?`. Other
            // property types make it throw.
            var expandedQuery = (IQueryable<DateTime?>)selectMethod.Invoke(null, new object[] { baseQuery, lambda });

            // Enumerate query and extract property values
            var values = (await expandedQuery.ToListAsync()).FirstOrDefault();
            return values;
        }

        /// <summary>
        /// Returns the distinct asset type ids of the given assets. Ids with no asset are ignored,
        /// and an empty list gives an empty result.
        /// </summary>
        public async Task<List<Guid>> GetAllAssetsTypeIds(List<Guid> assetsIds)
        {
            return await _context.Asset.Where(x => assetsIds.Contains(x.Id)).Select(x => x.AssetTypeId).Distinct().ToListAsync();
        }


        /// <summary>
        /// An asset awaits receipt when it has a current user but nobody has confirmed receipt. An
        /// unknown id gives false.
        /// </summary>
        public async Task<bool> IsAssetWaitingReceiptConfirmation(Guid assetId)
        {
            return await _context.Asset.AnyAsync(x => x.Id == assetId && x.UsedById != null && x.ReceiptConfirmationById == null);
        }

        /// <summary>
        /// An asset awaits return when it has no current user, had a previous one, and the return
        /// is not yet confirmed.
        /// </summary>
        public async Task<bool> IsAssetWaitingReturnConfirmation(Guid assetId)
        {
            return await _context.Asset.AnyAsync(x => x.Id == assetId && x.UsedById == null && x.OldUsedById != null && x.ReturnConfirmationById == null);
        }

        /// <summary>
        /// Selects assets whose agent holds a non-null string value for the given attribute. Each
        /// asset is loaded with its attribute values and their definitions.
        /// </summary>
        public async Task<Helpers.DataAccessResult<Domain.Entities.AssetManagement.Assets.Asset>> GetAllAssetsWithAgentAttribute(Guid attributeId)
        {
            var query = GetEntityRepository().AsQueryable();

            query = query
            .Where(x => x.Agent.AttributeValues.Any(a => a.DefinitionId == attributeId && a.StringValue != null)) // filter by value
            .Include(x => x.AttributeValues)
            .ThenInclude(x => x.Definition);

            // A new `DataQuery` is used, so no caller paging, sorting or grid filters apply to
            // this read.
            DataQuery dataQuery = new DataQuery();
            return await base.GetAllAsync(query, dataQuery);
        }

        /// <summary>
        /// Changes the color on the tracked entity only, so the caller must save the context. If no
        /// asset has the id, `FindAsync` yields null and the assignment throws.
        /// </summary>
        public async Task EditAssetColor(Guid assetId, string color)
        {
            var asset = await GetEntityRepository().FindAsync(assetId);
            asset.Color = color;
        }
        /// <summary>
        /// Loads one level of the asset tree per call: organizations, then asset types, then
        /// assets. The request names the parents the client has already expanded.
        /// </summary>
        public async Task<List<AssetTreeGridNodeDto>> GetAllForTreeGridAsync(
            DataQuery dataQuery,
            AssetTreeLoadRequest treeRequest,
            Guid userId,
            List<AssetDataAccessLevel> accessLevels)
        {
            // `AsNoTracking` is used because tree nodes are read-only projections, and it keeps
            // the loaded rows out of the change tracker.
            var query = QueryableExtensions.ApplyFilter(await CreateBaseQueryForGetAll(dataQuery, userId, accessLevels), dataQuery.DataSourceRequest?.Filters).AsNoTracking();

            switch (treeRequest.Level)
            {
                case AssetTreeLoadLevel.Organizations:
                    return await LoadTreeOrganizationsAsync(query);

                case AssetTreeLoadLevel.AssetTypes:
                    return await LoadTreeAssetTypesAsync(query, treeRequest.OrganizationId, treeRequest.ParentAssetTypeId);

                case AssetTreeLoadLevel.Assets:
                    // The asset level needs a type id, because assets are listed under a chosen
                    // type node. `OrganizationId` is passed through as given.
                    if (!treeRequest.AssetTypeId.HasValue)
                        throw new ArgumentException("AssetTypeId is required when loading assets.");
                    return await LoadTreeAssetsAsync(query, dataQuery, treeRequest.OrganizationId, treeRequest.AssetTypeId.Value);

                default:
                    throw new ArgumentOutOfRangeException(nameof(treeRequest.Level));
            }
        }


    }
}
