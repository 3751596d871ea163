/*
 * Each Add…FiltersAndSorts method registers one filter provider and one sort provider on the given
 * builder, for a grid column whose value is computed from the entity rather than stored under that
 * name. A provider looks at the requested member and returns null for any member it does not
 * recognize. For a recognized member it returns an expression over the entity, and the filter
 * expressions are built by Text from the descriptor's operator and value. Every method returns the
 * same builder, so the calls can be chained.
 */
using System.Linq.Expressions;
using Kendo.Mvc;
using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.DataAccess.Core.Helpers;

/// <summary>
/// Grid columns that show values the entity holds in another shape (a person's full name, a
/// translated name in the user's language, a related object's name) are filtered and sorted
/// through these handlers.
/// </summary>
public static class DataFilterBuilderEntityExtensions
{
    /// <summary>
    /// The filter matches DisplayName when it is set and otherwise "FirstName LastName", while
    /// sorting always uses "LastName FirstName": a person with LastName B and FirstName A sorts as
    /// "B A" even when DisplayName is set.
    /// </summary>
    public static DataFilterBuilder<PersonEF> AddPersonFiltersAndSorts(this DataFilterBuilder<PersonEF> builder, EntityContext context)
    {
        builder.AddFilterProvider(descriptor => IsMember(descriptor.Member, "FullName", "DisplayValue")
            ? Text<PersonEF>(descriptor, x => x.DisplayName ?? (x.FirstName + " " + x.LastName))
            : null);
        builder.AddSortProvider(sort => IsMember(sort.Member, "FullName", "DisplayValue")
            ? x => x.LastName + " " + x.FirstName
            : null);
        return builder;
    }

    public static DataFilterBuilder<IssueTypeEF> AddIssueTypeFiltersAndSorts(this DataFilterBuilder<IssueTypeEF> builder, EntityContext context)
    {
        // The language is read once here and captured by the lambdas, so every filter and sort
        // later built from this builder uses the language the context had at registration.
        var language = context.UserLanguage;
        // The translation is the first entry whose language code matches; with no such entry the
        // text is null, so text operators such as Contains do not match and the null operators do.
        builder.AddFilterProvider(descriptor => IsMember(descriptor.Member, "NameTranslated", "Name")
            ? Text<IssueTypeEF>(descriptor, x => x.Name.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault())
            : null);
        builder.AddSortProvider(sort => IsMember(sort.Member, "NameTranslated", "Name")
            ? x => x.Name.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault()!
            : null);
        return builder;
    }

    public static DataFilterBuilder<WorklogTypeEF> AddWorklogTypeFiltersAndSorts(this DataFilterBuilder<WorklogTypeEF> builder, EntityContext context)
    {
        var language = context.UserLanguage;
        builder.AddFilterProvider(descriptor => IsMember(descriptor.Member, "NameTranslated", "Name")
            ? Text<WorklogTypeEF>(descriptor, x => x.Name!.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault())
            : null);
        builder.AddSortProvider(sort => IsMember(sort.Member, "NameTranslated", "Name")
            ? x => x.Name!.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault()!
            : null);
        return builder;
    }

    public static DataFilterBuilder<UserGroupEF> AddUserGroupFiltersAndSorts(this DataFilterBuilder<UserGroupEF> builder, EntityContext context)
    {
        // Same display rule as the person column, applied to the managing person through the
        // navigation.
        builder.AddFilterProvider(descriptor => IsMember(descriptor.Member, "ManagedByPerson.FullName", "ManagedByPersonFullName")
            ? Text<UserGroupEF>(descriptor, x => x.ManagedByPerson.DisplayName ?? (x.ManagedByPerson.FirstName + " " + x.ManagedByPerson.LastName))
            : null);
        builder.AddSortProvider(sort => IsMember(sort.Member, "ManagedByPerson.FullName", "ManagedByPersonFullName")
            ? x => x.ManagedByPerson.LastName + " " + x.ManagedByPerson.FirstName
            : null);
        return builder;
    }

    public static DataFilterBuilder<UserLoginEF> AddUserLoginFiltersAndSorts(this DataFilterBuilder<UserLoginEF> builder, EntityContext context)
    {
        builder.AddFilterProvider(descriptor => IsMember(descriptor.Member, "DomainControllerName")
            ? Text<UserLoginEF>(descriptor, x => x.DomainController.Name)
            : null);
        builder.AddSortProvider(sort => IsMember(sort.Member, "DomainControllerName")
            ? x => x.DomainController.Name
            : null);
        return builder;
    }

    /// <summary>
    /// Ordinal comparison that ignores case against any of the accepted names, so "fullname" and
    /// "FULLNAME" both select the column; a null member never matches.
    /// </summary>
    private static bool IsMember(string? member, params string[] names)
        => member != null && names.Any(n => string.Equals(member, n, StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// Applies the descriptor's text operator to the given text of the entity.
    /// </summary>
    private static Expression<Func<TEntity, bool>> Text<TEntity>(FilterDescriptor descriptor, Expression<Func<TEntity, string?>> text)
    {
        // A null filter value becomes an empty string, so Contains with no value matches every
        // entity whose text is not null.
        var value = descriptor.Value?.ToString() ?? string.Empty;
        var body = text.Body;
        Expression valueExpression = Expression.Constant(value);
        Expression notNull = Expression.NotEqual(body, Expression.Constant(null, typeof(string)));
        // StartsWith, EndsWith and Contains are guarded by the null test, so a null text yields
        // false instead of a method call on null; DoesNotContain negates the whole guarded call
        // and therefore matches a null text.
        Expression call(string method) => Expression.AndAlso(notNull, Expression.Call(body, typeof(string).GetMethod(method, [typeof(string)])!, valueExpression));
        // Operators not listed, Contains itself and comparisons such as IsGreaterThan among them,
        // fall through to Contains.
        Expression result = descriptor.Operator switch
        {
            FilterOperator.IsEqualTo => Expression.Equal(body, valueExpression),
            FilterOperator.IsNotEqualTo => Expression.NotEqual(body, valueExpression),
            FilterOperator.StartsWith => call(nameof(string.StartsWith)),
            FilterOperator.EndsWith => call(nameof(string.EndsWith)),
            FilterOperator.DoesNotContain => Expression.Not(call(nameof(string.Contains))),
            FilterOperator.IsNull or FilterOperator.IsEmpty or FilterOperator.IsNullOrEmpty => Expression.Not(notNull),
            FilterOperator.IsNotNull or FilterOperator.IsNotEmpty or FilterOperator.IsNotNullOrEmpty => notNull,
            _ => call(nameof(string.Contains))
        };
        // The new body still refers to the selector's own parameter, so the lambda must reuse
        // text.Parameters; a fresh parameter would leave the body unbound.
        return Expression.Lambda<Func<TEntity, bool>>(result, text.Parameters);
    }
}
