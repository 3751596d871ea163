/*
 * Builds compound boolean predicates from expression lambdas. And and Or join two bodies with
 * AndAlso or OrElse through Combine, which first rewrites the right body onto the left lambda's
 * parameter. Not negates a body and reuses the parameters it already has.
 */
using System.Linq.Expressions;

namespace Pelbefen.Utilities.Extensions;

/// <summary>
/// Joins predicates into one lambda over the first predicate's parameter (no Invoke), so that
/// EF Core can translate the result.
/// </summary>
public static class ExpressionExtensions
{
    public static Expression<Func<T, bool>> And<T>(this Expression<Func<T, bool>> left, Expression<Func<T, bool>> right)
    {
        return Combine(left, right, Expression.AndAlso);
    }

    public static Expression<Func<T, bool>> Or<T>(this Expression<Func<T, bool>> left, Expression<Func<T, bool>> right)
    {
        return Combine(left, right, Expression.OrElse);
    }

    public static Expression<Func<T, bool>> Not<T>(this Expression<Func<T, bool>> expression)
    {
        return Expression.Lambda<Func<T, bool>>(Expression.Not(expression.Body), expression.Parameters);
    }

    private static Expression<Func<T, bool>> Combine<T>(Expression<Func<T, bool>> left, Expression<Func<T, bool>> right,
        Func<Expression, Expression, BinaryExpression> join)
    {
        var parameter = left.Parameters[0];
        // Without this rebinding, the right body would still refer to its own parameter, which the
        // new lambda does not declare, so the tree could be neither compiled nor translated.
        var rightBody = new ParameterReplacer(right.Parameters[0], parameter).Visit(right.Body);
        return Expression.Lambda<Func<T, bool>>(join(left.Body, rightBody), parameter);
    }

    private sealed class ParameterReplacer : ExpressionVisitor
    {
        private readonly ParameterExpression from;
        private readonly ParameterExpression to;

        public ParameterReplacer(ParameterExpression from, ParameterExpression to)
        {
            this.from = from;
            this.to = to;
        }

        protected override Expression VisitParameter(ParameterExpression node)
        {
            // Parameters are matched by reference, so only the right lambda's own parameter object
            // is swapped; parameters of nested lambdas are left alone.
            return node == from ? to : base.VisitParameter(node);
        }
    }
}
