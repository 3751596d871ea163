/*
 * Builds a deferred Entity Framework query over assets for a listing request. When the query is an
 * asset-list query, its optional criteria and custom data filters are added first. Row-level
 * access rules then narrow the result, loading manager–subordinate relations only when some access
 * level carries a non-empty subordinate level. Finally, attribute definitions are loaded to
 * configure a data filter builder against the request's data source settings.
 */
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Specifications.Assets;
using System.Linq.Expressions;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.Asset.Queries;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class AssetDAORepository : CRUDDAORepository<Asset, AssetEF>
    {
        public async Task<IQueryable<AssetEF>> ApplyFilter(DataQuery? dataQuery,
            Guid userId, List<AssetDataAccessLevel>? accessLevels)
        {

            var analyticsDataSource = GetEntityRepository().AsQueryable();

            // Only the asset-list query type adds these criteria; a null or other query type goes
            // straight to access-level filtering.
            if (dataQuery is GetAssetListQuery assetListQueryData)
            {
                if (assetListQueryData.MyAssets)
                {
                    // Each successive Where is ANDed with the earlier ones, so every supplied
                    // criterion must hold.
                    analyticsDataSource = analyticsDataSource
                    .Where(x =>
                        x.UsedById == userId
                        || x.ManagedById == userId
                    );
                }

                if (assetListQueryData.AgentId is not null)
                {
                    analyticsDataSource = analyticsDataSource
                    .Where(x => x.AgentId == assetListQueryData.AgentId);
                }
                if (assetListQueryData.PersonId is not null)
                {
                    // Unlike the MyAssets filter, this also drops assets that have a liquidator
                    // set.
                    analyticsDataSource = analyticsDataSource
                    .Where(x =>
                        (x.UsedById == assetListQueryData.PersonId ||
                         x.ManagedById == assetListQueryData.PersonId)
                        && x.LiquidatedById == null);
                }

                if (assetListQueryData.ParentAssetId is not null)
                {
                    // Keeps assets that have a relation row naming the given asset as their
                    // parent.
                    analyticsDataSource = analyticsDataSource
                    .Where(x =>
                        x.AssetRelation.Any(r =>
                            r.ParentAssetId == assetListQueryData.ParentAssetId.Value));
                }

                if (assetListQueryData.ChildAssetId is not null)
                {
                    // The reverse direction: keeps assets that are the parent side of a relation
                    // whose child is the given asset.
                    analyticsDataSource = analyticsDataSource
                    .Where(x =>
                        x.AssetRelationParent.Any(r =>
                            r.AssetId == assetListQueryData.ChildAssetId.Value));
                }

                if (assetListQueryData.WarehouseInventoryLocationId is not null)
                {
                    analyticsDataSource = analyticsDataSource
                    .Where(x =>
                        x.WarehouseInventoryLocationId ==
                        assetListQueryData.WarehouseInventoryLocationId);
                }

                if (assetListQueryData.WarehouseId is not null)
                {
                    analyticsDataSource = analyticsDataSource
                    .Where(x =>
                        x.WarehouseId ==
                        assetListQueryData.WarehouseId);
                }


                analyticsDataSource = ApplyCustomFilters(analyticsDataSource,
                    dataQuery!.GetDataFilters());
            }

            // A null list means no access restriction at all, while an empty list still builds a
            // specification.
            var assetSpec = accessLevels != null ? new AssetAccessibleSpecification(accessLevels) : null;

            // A null SubordinateAccessLevel makes the comparison null rather than false, so only
            // entries with a present, non-empty subordinate level trigger the lookup.
            if (accessLevels != null && accessLevels.Any(x => x.SubordinateAccessLevel?.IsEmpty() == false))
            {
                // Duplicate user ids collapse, so three levels for two users give two ids.
                var subordinateTargetIds = accessLevels
                    .DistinctBy(x => x.UserId)
                    .Select(x => x.UserId)
                    .ToList();

                var personRepository =
                    new OrganizationPersonDAORepository(_context, mapper);

                var managerSubordinates =
                    await personRepository.GetAllManagerSubordinateDictionary(
                        subordinateTargetIds);

                // Non-null here because this branch requires accessLevels, which also creates the
                // specification.
                assetSpec!.ManagerSubordinates = managerSubordinates;
            }

            if (assetSpec != null)
                analyticsDataSource = analyticsDataSource.Where(assetSpec.ToExpression());

            // Runs immediately against the database and loads every attribute definition, unlike
            // the deferred asset query.
            var horizonAttributes = await _context.AttributeDefinition.ToListAsync();
            var dataFilterBuilder = new DataFilterBuilder<AssetEF>()
                .AddAttributesFilterAndSortHandlers(horizonAttributes)
                .AddHorizonAttribiutesFilterHandlers();
            ApplyDataSourceRequestFilter(dataFilterBuilder, horizonAttributes);
            ApplyDataSourceRequestSort(dataFilterBuilder, horizonAttributes);
            // Without a query, the builder is configured but never applied to a request.
            if (dataQuery != null)
            {
                ApplyHorizonFilter(dataFilterBuilder, userId, dataQuery.DataSourceRequest);
                dataFilterBuilder.BuildAndApply(dataQuery.DataSourceRequest);
            }

            // Still unexecuted, so the caller decides when the database is hit.
            return analyticsDataSource;
        }

    }
}
