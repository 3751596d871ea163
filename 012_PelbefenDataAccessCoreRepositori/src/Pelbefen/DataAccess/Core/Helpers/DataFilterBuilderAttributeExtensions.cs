/*
 * Turns grid filters and sorts on custom attribute columns into expression trees over each
 * entity's attribute values. A name-to-id map is built once, and a local lookup resolves each
 * request's member against it. Members it cannot resolve produce null from both providers.
 */
using System.Linq.Expressions;
using Kendo.Mvc;
using Pelbefen.DataAccess.Entities.ModelPartials;
using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.DataAccess.Core.Helpers;

/// <summary>
/// Grid columns of custom attributes are named "Values.{attribute name}"; these handlers turn
/// filters and sorts on such columns into expressions over the entity's attribute values.
/// </summary>
public static class DataFilterBuilderAttributeExtensions
{
    private const string ValuesPrefix = "Values.";

    public static DataFilterBuilder<TEntity> AddAttributesFilterAndSortHandlers<TEntity>(this DataFilterBuilder<TEntity> builder, IEnumerable<AttributeDefinitionEF> attributes, EntityContext? context = null)
        where TEntity : class, IAttributeHolder<TEntity>
    {
        // Null names are dropped, and a repeated name keeps the first definition's id, so
        // ToDictionary never sees a duplicate key.
        var byName = attributes
            .Where(a => a?.Name != null)
            .GroupBy(a => a.Name)
            .ToDictionary(g => g.Key, g => g.First().Id);

        // Strips the prefix and looks up the rest, so "Values.Color" gives Color's id, while
        // "Color" or "Values.Unknown" give null.
        Guid? DefinitionId(string? member)
            => member != null && member.StartsWith(ValuesPrefix) && byName.TryGetValue(member[ValuesPrefix.Length..], out var id) ? id : null;

        builder.AddFilterProvider(descriptor =>
        {
            if (DefinitionId(descriptor.Member) is not Guid id)
            {
                return null;
            }
            // Both sides are upper-cased for a case-insensitive match, as the grids' other columns match.
            var text = (descriptor.Value?.ToString() ?? string.Empty).ToUpper();

            // Each lambda captures this descriptor's id and text, so every filter gets its own
            // constants in the tree.
            Expression<Func<TEntity, bool>> equals = x => x.AttributeValues.Any(v => v.DefinitionId == id
                && (v.StringValue.ToUpper() == text || (v.DictionaryValue != null && v.DictionaryValue.Value.ToUpper() == text)));
            Expression<Func<TEntity, bool>> contains = x => x.AttributeValues.Any(v => v.DefinitionId == id
                && ((v.StringValue != null && v.StringValue.ToUpper().Contains(text)) || (v.DictionaryValue != null && v.DictionaryValue.Value.ToUpper().Contains(text))));
            Expression<Func<TEntity, bool>> startsWith = x => x.AttributeValues.Any(v => v.DefinitionId == id
                && ((v.StringValue != null && v.StringValue.ToUpper().StartsWith(text)) || (v.DictionaryValue != null && v.DictionaryValue.Value.ToUpper().StartsWith(text))));
            Expression<Func<TEntity, bool>> endsWith = x => x.AttributeValues.Any(v => v.DefinitionId == id
                && ((v.StringValue != null && v.StringValue.ToUpper().EndsWith(text)) || (v.DictionaryValue != null && v.DictionaryValue.Value.ToUpper().EndsWith(text))));
            // An attribute counts as set when its string is non-empty or it has a dictionary
            // entry; an entity with no value row for the definition fails this test.
            Expression<Func<TEntity, bool>> hasValue = x => x.AttributeValues.Any(v => v.DefinitionId == id && ((v.StringValue != null && v.StringValue != "") || v.DictionaryValue != null));

            // Contains and any other unlisted operator fall back to contains. All null and empty
            // operators negate hasValue, so an entity lacking the row matches IsNull.
            return descriptor.Operator switch
            {
                FilterOperator.IsEqualTo => equals,
                FilterOperator.IsNotEqualTo => Not(equals),
                FilterOperator.DoesNotContain => Not(contains),
                FilterOperator.StartsWith => startsWith,
                FilterOperator.EndsWith => endsWith,
                FilterOperator.IsNull or FilterOperator.IsEmpty or FilterOperator.IsNullOrEmpty => Not(hasValue),
                FilterOperator.IsNotNull or FilterOperator.IsNotEmpty or FilterOperator.IsNotNullOrEmpty => hasValue,
                _ => contains
            };
        });

        builder.AddSortProvider(sort =>
        {
            if (DefinitionId(sort.Member) is not Guid id)
            {
                return null;
            }
            // The sort key is the string value, else the dictionary text, of the first matching
            // row. Entities without such a row sort by null.
            return x => x.AttributeValues
                .Where(v => v.DefinitionId == id)
                .Select(v => v.StringValue ?? (v.DictionaryValue != null ? v.DictionaryValue.Value : null))
                .FirstOrDefault()!;
        });

        return builder;
    }

    /// <summary>
    /// The original parameters are reused, so the negated body stays bound to them without
    /// rewriting.
    /// </summary>
    private static Expression<Func<TEntity, bool>> Not<TEntity>(Expression<Func<TEntity, bool>> expression)
        => Expression.Lambda<Func<TEntity, bool>>(Expression.Not(expression.Body), expression.Parameters);
}
