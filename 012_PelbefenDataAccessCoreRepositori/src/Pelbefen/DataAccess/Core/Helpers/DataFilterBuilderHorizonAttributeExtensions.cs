/*
 * Two filter providers turn attribute filters into an Any over the entity's attribute values: one
 * for entities that hold attributes themselves, one for issues through the assets of their
 * relations. Both read the attribute name from the member and let ValuePredicate build the
 * condition on a single value. ValuePredicate picks the typed column from the data type and falls
 * back to comparing text. Negative operators on the first provider are built as Positive plus
 * Negate.
 */
using System.Globalization;
using System.Linq.Expressions;
using Kendo.Mvc;
using Pelbefen.DataAccess.Entities.ModelPartials;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Shared;

namespace Pelbefen.DataAccess.Core.Helpers;

/// <summary>
/// Filters of the advanced filter panel on custom attributes. Their members look like
/// "HorizonFilter.Attributes.{attribute name}.{(int)data type}"; the value is compared with the
/// attribute value of the matching type. Issue grids also show the attributes of the related
/// assets as "AssetsValues.{attribute name}" columns.
/// </summary>
public static class DataFilterBuilderHorizonAttributeExtensions
{
    private const string HorizonAttributesPrefix = "HorizonFilter.Attributes.";
    private const string AssetsValuesPrefix = "AssetsValues.";

    public static DataFilterBuilder<TEntity> AddHorizonAttribiutesFilterHandlers<TEntity>(this DataFilterBuilder<TEntity> builder)
        where TEntity : class, IAttributeHolder<TEntity>
    {
        builder.AddFilterProvider(descriptor =>
        {
            if (descriptor.Member == null || !descriptor.Member.StartsWith(HorizonAttributesPrefix))
            {
                return null;
            }
            // For "HorizonFilter.Attributes.Color.3" the parts are ["Color", "3"]: the name is the
            // first part and the data type is the last part cast to AttributeDataType. With a
            // single part or a non-numeric last part the data type is null, and only the text
            // comparison applies.
            var parts = descriptor.Member[HorizonAttributesPrefix.Length..].Split('.', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
            {
                return null;
            }
            var name = parts[0];
            AttributeDataType? dataType = parts.Length > 1 && int.TryParse(parts[^1], out var type) ? (AttributeDataType)type : null;
            // Negating the whole Any, rather than testing for a non-matching value inside it,
            // makes an entity match when none of its values for the attribute equals or contains
            // the text, including entities that have no value for it at all.
            if (descriptor.Operator is FilterOperator.IsNotEqualTo or FilterOperator.DoesNotContain)
            {
                var positive = ValuePredicate<TEntity>(name, dataType, Positive(descriptor));
                // AsQueryable lets the expression predicate be passed to Any inside the outer
                // expression tree, so the query provider can translate it instead of needing a
                // compiled delegate.
                Expression<Func<TEntity, bool>> matches = x => x.AttributeValues.AsQueryable().Any(positive);
                return Negate(matches);
            }
            var predicate = ValuePredicate<TEntity>(name, dataType, descriptor);
            return x => x.AttributeValues.AsQueryable().Any(predicate);
        });
        return builder;
    }

    public static DataFilterBuilder<IssueEF> AddIssueAssetAttributesFilterHandlers(this DataFilterBuilder<IssueEF> builder)
    {
        builder.AddFilterProvider(descriptor =>
        {
            if (descriptor.Member == null || !descriptor.Member.StartsWith(AssetsValuesPrefix))
            {
                return null;
            }
            // The whole remainder is the attribute name and no data type is passed, so asset
            // attributes are always compared as text.
            var name = descriptor.Member[AssetsValuesPrefix.Length..];
            var predicate = ValuePredicate<AssetEF>(name, null, descriptor);
            // Only relations that point to an asset are considered; the AssetId check comes before
            // Asset is dereferenced.
            return x => x.IssueRelationIssue.Any(r => r.AssetId != null && r.Asset.AttributeValues.AsQueryable().Any(predicate));
        });
        return builder;
    }

    /// <summary>
    /// DoesNotContain becomes Contains and every other operator becomes IsEqualTo; the member and
    /// the value are kept.
    /// </summary>
    private static FilterDescriptor Positive(FilterDescriptor descriptor)
        => new(descriptor.Member, descriptor.Operator == FilterOperator.DoesNotContain ? FilterOperator.Contains : FilterOperator.IsEqualTo, descriptor.Value);

    private static Expression<Func<TEntity, bool>> Negate<TEntity>(Expression<Func<TEntity, bool>> expression)
        => Expression.Lambda<Func<TEntity, bool>>(Expression.Not(expression.Body), expression.Parameters);

    /// <summary>
    /// Condition on one attribute value: its definition is the named one and its value of the
    /// attribute's data type satisfies the descriptor.
    /// </summary>
    private static Expression<Func<AttributeValueEF<TParent>, bool>> ValuePredicate<TParent>(string name, AttributeDataType? dataType, FilterDescriptor descriptor)
    {
        var text = descriptor.Value?.ToString() ?? string.Empty;
        var op = descriptor.Operator;

        switch (dataType)
        {
            case AttributeDataType.Bit:
                {
                    // Accepts "true" or "false" in any letter case; otherwise only "1" means true,
                    // so an empty or unparsable value filters for false.
                    var flag = bool.TryParse(text, out var b) ? b : text == "1";
                    return v => v.Definition.Name == name && v.BitValue == flag;
                }
            case AttributeDataType.DateTime:
                // The value is parsed with the invariant culture and its time part is dropped, so
                // every operator works on whole days. For day D, equality is D ≤ value < D+1,
                // IsGreaterThan is value ≥ D+1 and IsLessThanOrEqualTo is value < D+1.
                if (DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
                {
                    var day = date.Date;
                    var next = day.AddDays(1);
                    return op switch
                    {
                        FilterOperator.IsGreaterThan => v => v.Definition.Name == name && v.DateTimeValue >= next,
                        FilterOperator.IsGreaterThanOrEqualTo => v => v.Definition.Name == name && v.DateTimeValue >= day,
                        FilterOperator.IsLessThan => v => v.Definition.Name == name && v.DateTimeValue < day,
                        FilterOperator.IsLessThanOrEqualTo => v => v.Definition.Name == name && v.DateTimeValue < next,
                        _ => v => v.Definition.Name == name && v.DateTimeValue >= day && v.DateTimeValue < next
                    };
                }
                break;
            case AttributeDataType.Numeric:
            case AttributeDataType.Decimal:
                // Numeric and Decimal share one branch and test both columns with OR, so a value
                // stored in either one matches; the decimal is converted to double for
                // NumericValue.
                if (decimal.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out var number))
                {
                    var asDouble = (double)number;
                    return op switch
                    {
                        FilterOperator.IsGreaterThan => v => v.Definition.Name == name && (v.DecimalValue > number || v.NumericValue > asDouble),
                        FilterOperator.IsGreaterThanOrEqualTo => v => v.Definition.Name == name && (v.DecimalValue >= number || v.NumericValue >= asDouble),
                        FilterOperator.IsLessThan => v => v.Definition.Name == name && (v.DecimalValue < number || v.NumericValue < asDouble),
                        FilterOperator.IsLessThanOrEqualTo => v => v.Definition.Name == name && (v.DecimalValue <= number || v.NumericValue <= asDouble),
                        _ => v => v.Definition.Name == name && (v.DecimalValue == number || v.NumericValue == asDouble)
                    };
                }
                break;
            case AttributeDataType.DictionaryReference:
            case AttributeDataType.DictionaryValue:
                // An id that is not a Guid breaks out to the text comparison below.
                if (Guid.TryParse(text, out var dictionaryValueId))
                {
                    return v => v.Definition.Name == name && v.DictionaryValueId == dictionaryValueId;
                }
                break;
        }

        // Fallback for text attributes and for typed values that did not parse. IsEqualTo and
        // IsNotEqualTo compare exactly with the string value or the dictionary value's text; every
        // other operator is a substring test on either.
        return op is FilterOperator.IsEqualTo or FilterOperator.IsNotEqualTo
            ? v => v.Definition.Name == name && (v.StringValue == text || (v.DictionaryValue != null && v.DictionaryValue.Value == text))
            : v => v.Definition.Name == name && ((v.StringValue != null && v.StringValue.Contains(text)) || (v.DictionaryValue != null && v.DictionaryValue.Value.Contains(text)));
    }
}
