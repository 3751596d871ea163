using System.Linq.Expressions;
using Kendo.Mvc;
using LinqKit;

namespace Pelbefen.DataAccess.Core.Extensions;

/// <summary>
/// Turns plain grid filter and sort descriptors into typed expressions over an entity, following
/// the descriptor's member path on the entity itself.
/// </summary>
public static class DescriptorExpressionExtensions
{
    public static Expression<Func<TEntity, bool>> GetFilterExpression<TEntity>(this FilterDescriptor descriptor)
    {
        var parameter = Expression.Parameter(typeof(TEntity), "x");
        return Expression.Lambda<Func<TEntity, bool>>(descriptor.CreateFilterExpression(parameter), parameter);
    }

    /// <summary>
    /// Joins the descriptors' filters with the given operator; no descriptors give null (no filter).
    /// </summary>
    public static Expression<Func<TEntity, bool>>? GetFilterExpression<TEntity>(this IEnumerable<FilterDescriptor> descriptors, PredicateOperator predicateOperator)
    {
        Expression<Func<TEntity, bool>>? result = null;
        foreach (var descriptor in descriptors)
        {
            var expression = descriptor.GetFilterExpression<TEntity>();
            result = result == null
                ? expression
                : predicateOperator == PredicateOperator.And ? result.And(expression) : result.Or(expression);
        }
        return result?.Expand();
    }

    public static Expression<Func<TEntity, object>> GetSortExpression<TEntity>(this SortDescriptor descriptor)
    {
        var parameter = Expression.Parameter(typeof(TEntity), "x");
        Expression body = parameter;
        foreach (var member in descriptor.Member.Split('.'))
        {
            body = Expression.PropertyOrField(body, member);
        }
        return Expression.Lambda<Func<TEntity, object>>(Expression.Convert(body, typeof(object)), parameter);
    }
}
