/*
 * Answers yes/no questions about one asset with database existence queries, removes a parent–child
 * asset relation and logs it, and narrows asset queries by a day difference between two dates.
 * Each check builds a filtered query over assets or asset relations and asks whether any row
 * matches, so an unknown id yields false. Relation removal saves twice: first the delete, then two
 * history rows, added only if the delete was persisted. The date-difference helpers take a query
 * and return it further filtered, or unchanged when the filter does not fit any handled case.
 */
using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Shared;
using Pelbefen.Shared.DataFilters;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class AssetDAORepository : CRUDDAORepository<Asset, AssetEF>
    {
        /// <summary>
        /// True only when the asset exists and has an archiving date, a liquidation date or both.
        /// </summary>
        public async Task<bool> IsAssetArchivedOrLiquidated(Guid assetId)
        {
            return await GetEntityRepository().Where(x => x.Id == assetId && (x.ArchivingDate.HasValue || x.LiquidatedDate.HasValue)).AnyAsync();
        }

        /// <summary>
        /// IgnoreQueryFilters bypasses any global query filters configured for the entity, so rows
        /// those filters would hide are still checked here.
        /// </summary>
        public async Task<bool> IsAssetRemovedWithIgnoreQueryFilters(Guid assetId)
        {
            return await GetEntityRepository().IgnoreQueryFilters().Where(x => x.Id == assetId && x.RemovedDate.HasValue).AnyAsync();
        }

        public async Task<bool> IsAssetAssigned(Guid assetId)
        {
            return await GetEntityRepository().Where(x => x.Id == assetId && x.Assigned).AnyAsync();
        }

        /// <summary>
        /// This check and the next four differ only in which nullable reference or confirmation
        /// column must be set.
        /// </summary>
        public async Task<bool> IsProductAssigned(Guid assetId)
        {
            return await GetEntityRepository().Where(x => x.Id == assetId && x.ProductId.HasValue).AnyAsync();
        }

        public async Task<bool> IsWarehouseAssigned(Guid assetId)
        {
            return await GetEntityRepository().Where(x => x.Id == assetId && x.WarehouseId.HasValue).AnyAsync();
        }

        public async Task<bool> IsUsedByAssigned(Guid assetId)
        {
            return await GetEntityRepository().Where(x => x.Id == assetId && x.UsedById.HasValue).AnyAsync();
        }

        public async Task<bool> IsAssetConfirmedReceipt(Guid assetId)
        {
            return await GetEntityRepository().Where(x => x.Id == assetId && x.ReceiptConfirmationById.HasValue).AnyAsync();
        }

        public async Task<bool> IsAssetConfirmedReturn(Guid assetId)
        {
            return await GetEntityRepository().Where(x => x.Id == assetId && x.ReturnConfirmationById.HasValue).AnyAsync();
        }

        /// <summary>
        /// Reads the relation table, not assets: true when the asset is on either side of a
        /// relation whose both ends are set. It does not check that the asset itself exists.
        /// </summary>
        public async Task<bool> IsAssignedToOtherAsset(Guid assetId)
        {
            return await _context.AssetRelation.Where(x => x.AssetId.HasValue && x.ParentAssetId.HasValue && (x.AssetId == assetId || x.ParentAssetId == assetId)).AnyAsync();
        }

        public async Task<bool> IsLicenseInventoryAssigned(Guid assetId)
        {
            return await GetEntityRepository().Where(x => x.Id == assetId && x.LicenseInventoryId.HasValue).AnyAsync();
        }

        /// <summary>
        /// Follows the asset's type navigation, so the result reflects the type's flag rather than
        /// anything stored on the asset.
        /// </summary>
        public async Task<bool> HasAssetTypePossibilityToRemoteConnection(Guid assetId)
        {
            return await GetEntityRepository().Where(x => x.Id == assetId && x.AssetType.IsRemoteConnectionPossible).AnyAsync();
        }

        /// <summary>
        /// Keyed by person, not asset: true when any asset that has no liquidation date names this
        /// person as its user.
        /// </summary>
        public async Task<bool> AnyWithPersonAsUsedBy(Guid personId)
        {
            return await GetEntityRepository().Where(x => !x.LiquidatedDate.HasValue && x.UsedById == personId).AnyAsync();
        }

        /// <summary>
        /// No liquidation or archiving condition is added here. The query goes through GetAllAsync
        /// with a default DataQuery, and only its Data list is returned.
        /// </summary>
        public async Task<List<Asset>> GetAssetsUsedByAsync(Guid perosnId)
        {
            IQueryable<AssetEF> query = GetEntityRepository().Where(x => x.UsedById == perosnId);
            return (await GetAllAsync(query, new DataQuery())).Data;
        }

        /// <summary>
        /// Returns the row count of the second save, for example 2 when both history rows are
        /// written. It returns 0 when no matching relation exists or the delete changed nothing.
        /// </summary>
        public async Task<int> RemoveAssetToAssetRelation(Guid parentAssetId, Guid assetId, Guid? callingIdentityId)
        {
            int result = 0;
            // Direction matters: the pair must match parent and child exactly as given, so a
            // relation stored the other way round is not found.
            var entity = await _context.AssetRelation.Where(x => x.ParentAssetId == parentAssetId && x.AssetId == assetId).FirstOrDefaultAsync();

            if (entity != null)
            {
                _context.AssetRelation.Remove(entity);
                // History is written only after the delete has been persisted, so a failed or
                // empty delete leaves no log entry.
                if (await _context.SaveChangesAsync() != 0)
                {
                    // Both history rows use the definition of the related-assets system attribute,
                    // so they appear under the same attribute on each asset.
                    var attributeId = await QueryAttributeDefinitionId(SystemAttributeCode.AssetRelatedAssets);

                    // Recorded on the parent and pointing at the child with its current name. The
                    // names are read after the relation is gone, so only the asset rows are
                    // consulted.
                    var historyChild = PrepareAssetHistory(
                        parentAssetId,
                        attributeId,
                        assetId,
                        await GetAssetName(assetId),
                        null,
                        null,
                        AttributeChangeType.Delete,
                        callingIdentityId
                    );

                    // Mirror entry on the child asset, pointing back at the parent, so each side's
                    // history shows the removal.
                    var historyParent = PrepareAssetHistory(
                        assetId,
                        attributeId,
                        parentAssetId,
                        await GetAssetName(parentAssetId),
                        null,
                        null,
                        AttributeChangeType.Delete,
                        callingIdentityId
                    );

                    await _context.AssetHistory.AddAsync(historyChild);
                    await _context.AssetHistory.AddAsync(historyParent);

                    // The second save commits both history rows together.
                    result = await _context.SaveChangesAsync();
                }
            }

            return result;
        }

        #region Private methods
        /// <summary>
        /// Looks up the two attribute definitions by the filter's ids and dispatches on the
        /// operator string. A null list or an operator outside the five handled strings returns the
        /// query unchanged.
        /// </summary>
        private IQueryable<AssetEF> GetDateDifferenceConditionQuery(IQueryable<AssetEF> query, AssetDataFilter assetFilter, List<AttributeDefinitionEF>? attributes)
        {
            if (attributes == null)
            {
                return query;
            }

            // FirstOrDefault gives null when the filter id is unset or absent from the list.
            var leftAttribute = attributes.FirstOrDefault(x => x.Id == assetFilter.LeftSubstractionAttributeId);
            var rightAttribute = attributes.FirstOrDefault(x => x.Id == assetFilter.RightSubstractionAttributeId);

            // Operators are matched by exact string, so a padded value such as " =" falls through
            // all branches.
            if (assetFilter.Operator == "=")
            {
                query = GetDateDifferenceEqualConditionQuery(query, assetFilter, leftAttribute, rightAttribute);
            }
            else if (assetFilter.Operator == "<")
            {
                query = GetDateDifferenceLessConditionQuery(query, assetFilter, leftAttribute, rightAttribute);
            }
            else if (assetFilter.Operator == ">")
            {
                query = GetDateDifferenceGreaterConditionQuery(query, assetFilter, leftAttribute, rightAttribute);
            }
            else if (assetFilter.Operator == "<=")
            {
                query = GetDateDifferenceLessOrEqualConditionQuery(query, assetFilter, leftAttribute, rightAttribute);
            }
            else if (assetFilter.Operator == ">=")
            {
                query = GetDateDifferenceGreaterOrEqualConditionQuery(query, assetFilter, leftAttribute, rightAttribute);
            }
            return query;
        }

        /// <summary>
        /// Tries three cases in order: attribute against attribute, attribute against the current
        /// time, then the current time against an attribute. The first case whose two filter values
        /// are set wins. When none fits, the query is returned unfiltered.
        /// </summary>
        private IQueryable<AssetEF> GetDateDifferenceEqualConditionQuery(IQueryable<AssetEF> query, AssetDataFilter assetFilter, AttributeDefinitionEF leftAttribute, AttributeDefinitionEF rightAttribute)
        {
            if (assetFilter.LeftSubstractionAttributeId.HasValue)
            {
                if (assetFilter.RightSubstractionAttributeId.HasValue)
                {
                    // Each side must be a system attribute or have a custom value row. Six system
                    // codes map to asset columns; any other code, including null, falls back to
                    // the first custom value's DateTimeValue. DateDiffDay(start, end) counts day
                    // boundaries from start to end, so the result is right minus left: with the
                    // left date 10 days before the right one, only a threshold of 10 matches.
                    query = query
                        .Where(x => (x.AttributeValues.Any(y => y.DefinitionId == assetFilter.LeftSubstractionAttributeId.Value) || leftAttribute.SystemAttributeCode != null)
                             && (x.AttributeValues.Any(y => y.DefinitionId == assetFilter.RightSubstractionAttributeId.Value) || rightAttribute.SystemAttributeCode != null)
                             && EF.Functions.DateDiffDay(
                                (leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired ? x.WarrantyExpired
                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate ? x.ManufactureDate
                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate ? x.PurchaseDate
                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate ? x.LastReviewDate
                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate ? x.NextReviewDate
                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate ? x.LastSeenDate
                                : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == assetFilter.LeftSubstractionAttributeId.Value).DateTimeValue),
                                (rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired ? x.WarrantyExpired
                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate ? x.ManufactureDate
                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate ? x.PurchaseDate
                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate ? x.LastReviewDate
                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate ? x.NextReviewDate
                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate ? x.LastSeenDate
                                : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == assetFilter.RightSubstractionAttributeId.Value).DateTimeValue)) == assetFilter.ThresholdValue
                            );
                    return query;
                }
            }

            if (assetFilter.LeftSubstractionAttributeId.HasValue)
            {
                if (assetFilter.RightSubstractionAttributeDateTimeNow.HasValue)
                {
                    // Here the current time is the start and the attribute the end, so a next
                    // review date 5 days ahead gives 5. Unlike the Any test above, the custom
                    // value row must hold a non-null DateTimeValue.
                    query = query
                        .Where(x => (x.AttributeValues.FirstOrDefault(y => y.DefinitionId == assetFilter.LeftSubstractionAttributeId.Value).DateTimeValue != null || leftAttribute.SystemAttributeCode != null)
                             && EF.Functions.DateDiffDay(
                                DateTime.Now,
                                (leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired ? x.WarrantyExpired
                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate ? x.ManufactureDate
                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate ? x.PurchaseDate
                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate ? x.LastReviewDate
                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate ? x.NextReviewDate
                                : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate ? x.LastSeenDate
                                : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == assetFilter.LeftSubstractionAttributeId.Value).DateTimeValue)) == assetFilter.ThresholdValue
                            );
                    return query;
                }
            }
            // Reached only when the earlier cases did not apply. A right attribute id takes
            // precedence over this flag in the first case.
            if (assetFilter.LeftSubstractionAttributeDateTimeNow.HasValue)
            {
                if (assetFilter.RightSubstractionAttributeId.HasValue)
                {
                    // The attribute is the start and the current time the end, so a warranty that
                    // expired 30 days ago gives 30, and a future date gives a negative count.
                    query = query
                        .Where(x => (x.AttributeValues.Any(y => y.DefinitionId == assetFilter.RightSubstractionAttributeId.Value) || rightAttribute.SystemAttributeCode != null)
                             && EF.Functions.DateDiffDay(
                                (rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired ? x.WarrantyExpired
                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate ? x.ManufactureDate
                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate ? x.PurchaseDate
                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate ? x.LastReviewDate
                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate ? x.NextReviewDate
                                : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate ? x.LastSeenDate
                                : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == assetFilter.RightSubstractionAttributeId.Value).DateTimeValue),
                                DateTime.Now) == assetFilter.ThresholdValue
                            );
                    return query;
                }
            }
            return query;
        }
        #endregion
    }
}
