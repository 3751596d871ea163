/*
 * Decides whether an asset's date attribute satisfies a help desk rule condition, either for one
 * in-memory asset or as a filter over an asset query. The left operand is an attribute definition
 * id, which is resolved against the supplied definition list. The definition's system code picks
 * one of the asset's fixed date columns, while a definition with no code falls back to the asset's
 * custom attribute values. CheckCondition evaluates the single asset through GetAttributeValue,
 * whereas GetDataQueryOnTrue and GetDataQueryOnFalse turn the same operators into Where clauses.
 * The false branch swaps the null tests and turns equality into inequality, and all comparisons
 * use the date part only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Params;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class AssetDateTimeAttributesCondition : AssetCondition, ISubjectCondition
    {
        /// <summary>
        /// Holds the operator, the left attribute id and the right specified value. Every
        /// evaluation and query method reads this same object, and its Operator and
        /// LeftOperandValue are also handed to the base class.
        /// </summary>
        public DateTimeAttributesConditionParams _params;

        /// <summary>
        /// Definitions available for lookup by id. When this is null, GetAttributeValue yields null
        /// and both query methods return the query unchanged.
        /// </summary>
        private List<Domain.Entities.CMDB.Attributes.AttributeDefinition> attributes;

        public AssetDateTimeAttributesCondition(Asset asset,List<AttributeDefinition>  attributes, DateTimeAttributesConditionParams _params)
            : base(asset, _params.Operator, _params.LeftOperandValue)
        {
            this._params = _params;
            this.attributes = attributes;
            
        }

        
        /// <summary>
        /// When the attribute is missing, unknown or holds no date, the result is true for "Is
        /// null" and false for every other operator. With a value present, "not null" yields true
        /// and "equal to" compares calendar days, so a stored value at 09:30 and a specified value
        /// at 17:00 on the same day are equal. A missing right value or any other operator yields
        /// false.
        /// </summary>
        public bool CheckCondition()
        {
            // Without a left attribute id nothing can be looked up, so the condition fails for
            // every operator, including "Is null".
            if (_params.LeftArgument.LeftSubstractionAttributeId == null)
                return false;

            DateTime? leftValue = null;
            leftValue = GetAttributeValue((Guid)_params.LeftArgument.LeftSubstractionAttributeId);
            DateTime? rightValue = _params.RightArgument.SpecifiedValue;
            if (leftValue == null)
                return _params.Operator == "Is null";
            // Dropping the time here, and again on the right side below, keeps the comparison at
            // day granularity.
            leftValue = leftValue.Value.Date;

            switch (_params.Operator)
            {
                case "not null":
                    return leftValue!=null;
                case "Is null":
                    return leftValue == null;
                case "equal to":
                    if (rightValue == null)
                        return false;
                    return leftValue.Value.Date == rightValue.Value.Date;
            }

            return false;
        }

        /// <summary>
        /// Narrows the query to assets that satisfy the condition. A missing or unknown left
        /// attribute id produces an empty result rather than the unfiltered query. A null
        /// definition list or an unrecognized operator leaves the query as it was.
        /// </summary>
        public override IQueryable<AssetEF> GetDataQueryOnTrue(IQueryable<AssetEF> q)
        {
            
            if (attributes == null)
                return q;

            AttributeDefinition leftAttribute = null;
            if (_params.LeftArgument.LeftSubstractionAttributeId != null)
            {
                // Resolves the definition so its SystemAttributeCode can choose the asset column
                // in the helper queries.
                leftAttribute = attributes.FirstOrDefault(x => x.Id == (Guid)_params.LeftArgument.LeftSubstractionAttributeId);
            }
            if (leftAttribute == null)
                return q.Where(x => false);

            switch (_params.Operator)
            {
                case "not null":
                    return GetDateTimeAttributesNotNullConditionQuery(q, _params, leftAttribute);
                case "Is null":
                    return GetDateTimeAttributesIsNullConditionQuery(q, _params, leftAttribute);
                case "equal to":
                    return GetDateTimeAttributesEqualConditionQuery(q, _params, leftAttribute);

                default:
                    return q;
            }
        }

        /// <summary>
        /// Mirrors GetDataQueryOnTrue: "not null" and "Is null" swap helpers, and "equal to" uses
        /// the inequality filter. Unlike the true branch, a missing or unknown left attribute
        /// returns the query unfiltered instead of empty.
        /// </summary>
        public override IQueryable<AssetEF> GetDataQueryOnFalse(IQueryable<AssetEF> q)
        {
            if (attributes == null) return q;
                if (attributes == null)
                return q;

            AttributeDefinition leftAttribute = null;
                if (_params.LeftArgument.LeftSubstractionAttributeId != null)
                {
                    leftAttribute = attributes.FirstOrDefault(x => x.Id == (Guid)_params.LeftArgument.LeftSubstractionAttributeId);
                }
                if (leftAttribute == null)
                    return q;

                switch (_params.Operator)
                {
                    case "not null":
                        return GetDateTimeAttributesIsNullConditionQuery(q, _params, leftAttribute);
                    case "Is null":
                        return GetDateTimeAttributesNotNullConditionQuery(q, _params, leftAttribute);
                    case "equal to":
                        return GetDateTimeAttributesNoEqualConditionQuery(q, _params, leftAttribute);
                    default:
                        return q;
                }
         }

        /// <summary>
        /// Builds a single Where whose ternary chain tests the asset column matching the
        /// definition's system code for a non-null value. Any other code, including none, instead
        /// checks that a custom attribute value exists whose DefinitionId is the left attribute id.
        /// </summary>
        private IQueryable<AssetEF> GetDateTimeAttributesNotNullConditionQuery(IQueryable<AssetEF> query, DateTimeAttributesConditionParams _params, AttributeDefinition leftAttribute)
        {
            query = query.Where(x =>
               leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate ? x.PurchaseDate != null :
               leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate ? x.ManufactureDate != null :
               leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired ? x.WarrantyExpired != null :
               leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate ? x.ExpiryDate != null :
               leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate ? x.SupportDate != null :
               leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate ? x.NextReviewDate != null :
               leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate ? x.LastReviewDate != null :
               leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate ? x.LastSeenDate != null :
               leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate ? x.ReceiptConfirmationDate != null :
               leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate ? x.ReturnConfirmationDate != null :
               x.AttributeValues.FirstOrDefault(y => y.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value) != null);

            return query;
        }

        /// <summary>
        /// Uses the same column selection as the not-null helper with the tests negated. For custom
        /// attributes, an asset passes when it has no value row for the definition.
        /// </summary>
        private IQueryable<AssetEF> GetDateTimeAttributesIsNullConditionQuery(IQueryable<AssetEF> query, DateTimeAttributesConditionParams _params, AttributeDefinition leftAttribute)
        {
            query = query.Where(x =>
               leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate ? x.PurchaseDate == null :
               leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate ? x.ManufactureDate == null :
               leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired ? x.WarrantyExpired == null :
               leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate ? x.ExpiryDate == null :
               leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate ? x.SupportDate == null :
               leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate ? x.NextReviewDate == null :
               leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate ? x.LastReviewDate == null :
               leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate ? x.LastSeenDate == null :
               leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate ? x.ReceiptConfirmationDate == null :
               leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate ? x.ReturnConfirmationDate == null :
               x.AttributeValues.FirstOrDefault(y => y.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value) == null);

            return query;
        }

        /// <summary>
        /// Keeps assets whose selected date, cut to its day, equals the day of the specified value.
        /// When no right value is given, no filter is added and every asset in the query passes.
        /// For a custom attribute, the value is the DateTimeValue of the first row with a matching
        /// DefinitionId.
        /// </summary>
        private IQueryable<AssetEF> GetDateTimeAttributesEqualConditionQuery(IQueryable<AssetEF> query, DateTimeAttributesConditionParams _params, AttributeDefinition leftAttribute)
        {
            var rightValue = _params.RightArgument.SpecifiedValue;
            if (rightValue != null)
            {
                query = query.Where(x =>
                    (leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate ? x.PurchaseDate :
                    leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate ? x.ManufactureDate :
                    leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired ? x.WarrantyExpired :
                    leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate ? x.ExpiryDate :
                    leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate ? x.SupportDate :
                    leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate ? x.NextReviewDate :
                    leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate ? x.LastReviewDate :
                    leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate ? x.LastSeenDate :
                    leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate ? x.ReceiptConfirmationDate :
                    leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate ? x.ReturnConfirmationDate :
                    x.AttributeValues.FirstOrDefault(y => y.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value).DateTimeValue).Value.Date == rightValue.Value.Date);

            }
            return query;
        }

        /// <summary>
        /// Works as the inverse of the equality helper: it keeps assets whose selected day differs
        /// from the specified day. When the right value is missing, it adds no filter.
        /// </summary>
        private IQueryable<AssetEF> GetDateTimeAttributesNoEqualConditionQuery(IQueryable<AssetEF> query, DateTimeAttributesConditionParams _params, AttributeDefinition leftAttribute)
        {
            var rightValue = _params.RightArgument.SpecifiedValue;
            if (rightValue != null)
            {
                query = query.Where(x =>
                    (leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate ? x.PurchaseDate :
                    leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate ? x.ManufactureDate :
                    leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired ? x.WarrantyExpired :
                    leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate ? x.ExpiryDate :
                    leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate ? x.SupportDate :
                    leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate ? x.NextReviewDate :
                    leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate ? x.LastReviewDate :
                    leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate ? x.LastSeenDate :
                    leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate ? x.ReceiptConfirmationDate :
                    leftAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate ? x.ReturnConfirmationDate :
                    x.AttributeValues.FirstOrDefault(y => y.DefinitionId == _params.LeftArgument.LeftSubstractionAttributeId.Value).DateTimeValue).Value.Date != rightValue.Value.Date);

            }

            return query;
        }
        /// <summary>
        /// Reads the date that CheckCondition compares from the in-memory asset. Returns null when
        /// the definition list is null or holds no definition with this id.
        /// </summary>
        private DateTime? GetAttributeValue(Guid id)
        {
            
            var currAttribute = attributes?.Where(x => x.Id == id).FirstOrDefault();
            if (currAttribute == null)
                return null;
            // A definition without a system code is a custom attribute. Its value is read from the
            // asset's attribute value rows matched by AttributeId, and a missing row gives null.
            if (currAttribute.SystemAttributeCode == null)
            {
                var assetAttributeVal = asset.AttributeValues.Where(x => x.AttributeId == id).FirstOrDefault();
                return assetAttributeVal?.DateTimeValue;
            }
            else
            {
                // Each system code maps to one fixed asset property, the same pairing the query
                // helpers use.
                if (currAttribute.SystemAttributeCode == SystemAttributeCode.AssetWarrantyExpired)
                    return asset.WarrantyExpired;
                if (currAttribute.SystemAttributeCode == SystemAttributeCode.AssetExpiryDate)
                    return asset.ExpiryDate;
                if (currAttribute.SystemAttributeCode == SystemAttributeCode.AssetPurchaseDate)
                    return asset.PurchaseDate;
                if (currAttribute.SystemAttributeCode == SystemAttributeCode.AssetManufactureDate)
                    return asset.ManufactureDate;
                if (currAttribute.SystemAttributeCode == SystemAttributeCode.AssetSupportDate)
                    return asset.SupportDate;
                if (currAttribute.SystemAttributeCode == SystemAttributeCode.AssetNextReviewDate)
                    return asset.NextReviewDate;
                if (currAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastReviewDate)
                    return asset.LastReviewDate;
                if (currAttribute.SystemAttributeCode == SystemAttributeCode.AssetLastSeenDate)
                    return asset.LastSeenDate;
                if (currAttribute.SystemAttributeCode == SystemAttributeCode.AssetReceiptConfirmationDate)
                    return asset.ReceiptConfirmationDate;
                if (currAttribute.SystemAttributeCode == SystemAttributeCode.AssetReturnConfirmationDate)
                    return asset.ReturnConfirmationDate;
                // A system code outside these ten is treated as having no value, which
                // CheckCondition reports as true only for "Is null".
                return null;
            }
        }
    }
}
