/*
 * Narrows an asset query to the rows where the day difference between two dates is less than,
 * greater than, or at most a threshold. Each method picks one of three operand pairings from the
 * filter: two attributes, an attribute against the current time, or the current time against an
 * attribute. Each operand date is read from a fixed asset column when the attribute definition
 * carries one of six system codes. Otherwise it is the DateTimeValue of the asset's first
 * attribute value with the filter's definition id. EF.Functions.DateDiffDay computes the
 * difference inside the composed query, and a filter that matches no pairing leaves the query
 * unchanged.
 */
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Shared;
using Pelbefen.Shared.DataFilters;
using System;
using System.Linq;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class AssetDAORepository : CRUDDAORepository<Asset, AssetEF>
    {        
        /// <summary>
        /// Keeps the assets whose day difference is strictly below assetFilter.ThresholdValue. The
        /// branches are tried in order, so when both substraction ids are set the first pairing
        /// wins, even if a DateTimeNow property is also set. Only the SystemAttributeCode of the
        /// two attribute definitions is read; it chooses which column each operand comes from.
        /// </summary>
        private IQueryable<AssetEF> GetDateDifferenceLessConditionQuery(IQueryable<AssetEF> query, AssetDataFilter assetFilter, AttributeDefinitionEF leftAttribute, AttributeDefinitionEF rightAttribute)
        {
            // Both operands come from the asset itself. Each side must either have an attribute
            // value with its definition id or be a system attribute (any non-null code); otherwise
            // the row is dropped.
            if (assetFilter.LeftSubstractionAttributeId != null && assetFilter.RightSubstractionAttributeId != null)
            {
                // AssetWarrantyExpired, AssetManufactureDate, AssetPurchaseDate,
                // AssetLastReviewDate, AssetNextReviewDate and AssetLastSeenDate each map to their
                // column; any other code, or none, falls back to the matching attribute value.
                // DateDiffDay(left, right) counts day boundaries from left to right. A left date
                // 10 days before the right one gives 10, which is kept for a threshold of 30. A
                // left date after the right one gives a negative count, which passes any threshold
                // of zero or more.
                query = query.Where(x => ((x.AttributeValues.Any(y => y.DefinitionId == assetFilter.LeftSubstractionAttributeId.Value) || leftAttribute.SystemAttributeCode != null) && (x.AttributeValues.Any(y => y.DefinitionId == assetFilter.RightSubstractionAttributeId.Value) || rightAttribute.SystemAttributeCode != null) && (EF.Functions.DateDiffDay(leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired ? x.WarrantyExpired : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate ? x.ManufactureDate : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate ? x.PurchaseDate : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate ? x.LastReviewDate : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate ? x.NextReviewDate : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate ? x.LastSeenDate : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == assetFilter.LeftSubstractionAttributeId.Value).DateTimeValue, rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired ? x.WarrantyExpired : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate ? x.ManufactureDate : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate ? x.PurchaseDate : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate ? x.LastReviewDate : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate ? x.NextReviewDate : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate ? x.LastSeenDate : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == assetFilter.RightSubstractionAttributeId.Value).DateTimeValue) < assetFilter.ThresholdValue)));
                return query;
            } else if (assetFilter.LeftSubstractionAttributeId != null && assetFilter.RightSubstractionAttributeDateTimeNow != null)
            {
                // This branch compares the left attribute with the current time; rightAttribute is
                // not read, and only the presence of RightSubstractionAttributeDateTimeNow
                // matters. The presence test here requires a non-null DateTimeValue on the first
                // matching value, not merely any matching value. DateDiffDay(DateTime.Now, left)
                // is left minus now: a date 5 days ahead gives 5, one 5 days past gives -5, and
                // both pass a threshold of 30.
                query = query.Where(x => (x.AttributeValues.FirstOrDefault(y => y.DefinitionId == assetFilter.LeftSubstractionAttributeId.Value).DateTimeValue != null || leftAttribute.SystemAttributeCode != null) && (EF.Functions.DateDiffDay(DateTime.Now, leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired ? x.WarrantyExpired : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate ? x.ManufactureDate : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate ? x.PurchaseDate : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate ? x.LastReviewDate : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate ? x.NextReviewDate : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate ? x.LastSeenDate : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == assetFilter.LeftSubstractionAttributeId.Value).DateTimeValue) < assetFilter.ThresholdValue));
                return query;
            }
            else if (assetFilter.LeftSubstractionAttributeDateTimeNow != null && assetFilter.RightSubstractionAttributeId != null)
            {
                // This branch compares the current time with the right attribute; leftAttribute is
                // not read, and only the presence of LeftSubstractionAttributeDateTimeNow matters.
                // DateDiffDay(right, DateTime.Now) is now minus right, so a date 40 days past
                // gives 40 and is dropped for a threshold of 30, while future dates give negative
                // counts and are kept. The branch has no return of its own and falls through to
                // the shared return.
                query = query.Where(x => ((x.AttributeValues.Any(y => y.DefinitionId == assetFilter.RightSubstractionAttributeId.Value) || rightAttribute.SystemAttributeCode != null) && (EF.Functions.DateDiffDay(rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired ? x.WarrantyExpired : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate ? x.ManufactureDate : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate ? x.PurchaseDate : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate ? x.LastReviewDate : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate ? x.NextReviewDate : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate ? x.LastSeenDate : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == assetFilter.RightSubstractionAttributeId.Value).DateTimeValue, DateTime.Now) < assetFilter.ThresholdValue)));
            }
            // Reached after the third branch, or when no pairing matches; in the latter case the
            // query comes back with no date condition added.
            return query;
        }

        /// <summary>
        /// Uses the same three pairings, presence tests and operand resolution as the less-than
        /// variant, but keeps rows whose difference is strictly above the threshold, so a
        /// difference equal to ThresholdValue is excluded.
        /// </summary>
        private IQueryable<AssetEF> GetDateDifferenceGreaterConditionQuery(IQueryable<AssetEF> query, AssetDataFilter assetFilter, AttributeDefinitionEF leftAttribute, AttributeDefinitionEF rightAttribute)
        {
            if (assetFilter.LeftSubstractionAttributeId != null && assetFilter.RightSubstractionAttributeId != null)
            {
                // Example: a left date 45 days before the right one gives 45, which is kept for a
                // threshold of 30. The count is of midnights crossed, not elapsed hours, so 23:00
                // to 01:00 the next day already counts as 1. If a resolved date is null, the SQL
                // difference is null and the comparison does not hold, so the row is excluded.
                query = query.Where(x => ((x.AttributeValues.Any(y => y.DefinitionId == assetFilter.LeftSubstractionAttributeId.Value) || leftAttribute.SystemAttributeCode != null) && (x.AttributeValues.Any(y => y.DefinitionId == assetFilter.RightSubstractionAttributeId.Value) || rightAttribute.SystemAttributeCode != null) && (EF.Functions.DateDiffDay(
                        leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired ? x.WarrantyExpired : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate ? x.ManufactureDate : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate ? x.PurchaseDate : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate ? x.LastReviewDate : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate ? x.NextReviewDate : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate ? x.LastSeenDate : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == assetFilter.LeftSubstractionAttributeId.Value).DateTimeValue,
                        rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired ? x.WarrantyExpired : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate ? x.ManufactureDate : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate ? x.PurchaseDate : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate ? x.LastReviewDate : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate ? x.NextReviewDate : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate ? x.LastSeenDate : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == assetFilter.RightSubstractionAttributeId.Value).DateTimeValue) > assetFilter.ThresholdValue)));

                return query;
            } else if (assetFilter.LeftSubstractionAttributeId != null && assetFilter.RightSubstractionAttributeDateTimeNow != null)
            {
                // Left minus now: keeps the assets whose left date lies more than ThresholdValue
                // days ahead. With 30, a date 31 days ahead passes and any past date fails.
                query = query.Where(x => (x.AttributeValues.FirstOrDefault(y => y.DefinitionId == assetFilter.LeftSubstractionAttributeId.Value).DateTimeValue != null || leftAttribute.SystemAttributeCode != null) && (EF.Functions.DateDiffDay(
                        DateTime.Now,
                        leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired ? x.WarrantyExpired : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate ? x.ManufactureDate : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate ? x.PurchaseDate : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate ? x.LastReviewDate : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate ? x.NextReviewDate : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate ? x.LastSeenDate : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == assetFilter.LeftSubstractionAttributeId.Value).DateTimeValue) > assetFilter.ThresholdValue));
                return query;
            }
            else if (assetFilter.LeftSubstractionAttributeDateTimeNow != null && assetFilter.RightSubstractionAttributeId != null)
            {
                // Now minus right: keeps the assets whose right date lies more than ThresholdValue
                // days in the past. With 30, a date 31 days ago passes and any future date fails.
                query = query.Where(x => ((x.AttributeValues.Any(y => y.DefinitionId == assetFilter.RightSubstractionAttributeId.Value) || rightAttribute.SystemAttributeCode != null) && (EF.Functions.DateDiffDay(
                        rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired ? x.WarrantyExpired : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate ? x.ManufactureDate : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate ? x.PurchaseDate : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate ? x.LastReviewDate : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate ? x.NextReviewDate : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate ? x.LastSeenDate : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == assetFilter.RightSubstractionAttributeId.Value).DateTimeValue,
                        DateTime.Now) > assetFilter.ThresholdValue)));
                return query;
            }
            // A filter that sets neither pairing leaves the query unchanged.
            return query;
        }

        /// <summary>
        /// Inclusive counterpart of the less-than variant with identical branching; only the
        /// comparison becomes &lt;=, so a difference exactly equal to ThresholdValue is kept here
        /// but dropped by the strict version.
        /// </summary>
        private IQueryable<AssetEF> GetDateDifferenceLessOrEqualConditionQuery(IQueryable<AssetEF> query, AssetDataFilter assetFilter, AttributeDefinitionEF leftAttribute, AttributeDefinitionEF rightAttribute)
        {
            if (assetFilter.LeftSubstractionAttributeId != null && assetFilter.RightSubstractionAttributeId != null)
            {
                // Example: with a threshold of 30, a left date exactly 30 days before the right
                // one gives 30 and passes; 31 fails.
                query = query.Where(x => ((x.AttributeValues.Any(y => y.DefinitionId == assetFilter.LeftSubstractionAttributeId.Value) || leftAttribute.SystemAttributeCode != null) && (x.AttributeValues.Any(y => y.DefinitionId == assetFilter.RightSubstractionAttributeId.Value) || rightAttribute.SystemAttributeCode != null) && (EF.Functions.DateDiffDay(
                        leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired ? x.WarrantyExpired : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate ? x.ManufactureDate : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate ? x.PurchaseDate : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate ? x.LastReviewDate : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate ? x.NextReviewDate : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate ? x.LastSeenDate : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == assetFilter.LeftSubstractionAttributeId.Value).DateTimeValue,
                        rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired ? x.WarrantyExpired : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate ? x.ManufactureDate : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate ? x.PurchaseDate : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate ? x.LastReviewDate : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate ? x.NextReviewDate : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate ? x.LastSeenDate : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == assetFilter.RightSubstractionAttributeId.Value).DateTimeValue) <= assetFilter.ThresholdValue)));

                return query;
            } else if (assetFilter.LeftSubstractionAttributeId != null && assetFilter.RightSubstractionAttributeDateTimeNow != null)
            {
                // Left minus now with <=. With a threshold of 0, this keeps left dates of today or
                // earlier, since today gives 0 and past dates give negative counts.
                query = query.Where(x => (x.AttributeValues.FirstOrDefault(y => y.DefinitionId == assetFilter.LeftSubstractionAttributeId.Value).DateTimeValue != null || leftAttribute.SystemAttributeCode != null) && (EF.Functions.DateDiffDay(
                        DateTime.Now,
                        leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired ? x.WarrantyExpired : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate ? x.ManufactureDate : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate ? x.PurchaseDate : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate ? x.LastReviewDate : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate ? x.NextReviewDate : leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate ? x.LastSeenDate : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == assetFilter.LeftSubstractionAttributeId.Value).DateTimeValue) <= assetFilter.ThresholdValue));
                return query;
            }
            else if (assetFilter.LeftSubstractionAttributeDateTimeNow != null && assetFilter.RightSubstractionAttributeId != null)
            {
                // Now minus right with <=. With a threshold of 7, right dates from 7 days ago
                // through any future date are kept, because future dates give negative counts.
                query = query.Where(x => ((x.AttributeValues.Any(y => y.DefinitionId == assetFilter.RightSubstractionAttributeId.Value) || rightAttribute.SystemAttributeCode != null) && (EF.Functions.DateDiffDay(
                        rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired ? x.WarrantyExpired : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate ? x.ManufactureDate : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate ? x.PurchaseDate : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate ? x.LastReviewDate : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate ? x.NextReviewDate : rightAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate ? x.LastSeenDate : x.AttributeValues.FirstOrDefault(y => y.DefinitionId == assetFilter.RightSubstractionAttributeId.Value).DateTimeValue,
                        DateTime.Now) <= assetFilter.ThresholdValue)));
                return query;
            }
            // Fallback for filters that match none of the three pairings; the query is returned
            // untouched.
            return query;

        }
    }
}
