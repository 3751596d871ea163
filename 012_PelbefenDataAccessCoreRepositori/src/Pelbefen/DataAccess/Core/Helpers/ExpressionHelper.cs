/*
 * Builds Entity Framework predicate lambdas from a Kendo FilterDescriptor and a property selector,
 * with one builder per value type. Each builder reuses the selector's parameter and body, converts
 * the descriptor's Value to the target type, and picks a comparison from the operator. An operator
 * a builder does not handle yields a match-all predicate. In the Guid, date and int builders, an
 * unparsable Value also yields match-all, so an unusable filter drops out instead of failing.
 */
using Kendo.Mvc;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Entities.Models;
using System.Linq.Expressions;

#pragma warning disable CS8604 // Possible null reference argument.
#pragma warning disable CS8602 // Dereference of a possibly null reference.

namespace Pelbefen.DataAccess.Core.Helpers
{
    public class ExpressionHelper
    {
        /// <summary>
        /// IsNull and IsNotNull ignore Value. The equality operators need Value to parse as a Guid;
        /// an empty or malformed string falls through to the match-all lambda.
        /// </summary>
        public static Expression<Func<TEntity, bool>> BuildGuidFilter<TEntity>(
            FilterDescriptor x,
            Expression<Func<TEntity, Guid?>> selector) where TEntity : IEntityBase
        {
            var guidStr = (x.Value?.ToString() ?? string.Empty).ToString() ?? string.Empty;

            var param = selector.Parameters[0];
            var body = selector.Body;

            if (x.Operator is FilterOperator.IsNull)
            {
                var isNull = Expression.Equal(body, Expression.Constant(null, typeof(Guid?)));
                return Expression.Lambda<Func<TEntity, bool>>(isNull, param);
            }
            if (x.Operator is FilterOperator.IsNotNull)
            {
                var notNull = Expression.NotEqual(body, Expression.Constant(null, typeof(Guid?)));
                return Expression.Lambda<Func<TEntity, bool>>(notNull, param);
            }

            if (Guid.TryParse(guidStr, out var guid))
            {
                // The constant is typed Guid? to match the nullable selector body, since
                // Expression.Equal requires both operands to have the same type.
                var rhs = Expression.Constant(guid, typeof(Guid?));
                if (x.Operator is FilterOperator.IsEqualTo)
                {
                    var eq = Expression.Equal(body, rhs);
                    return Expression.Lambda<Func<TEntity, bool>>(eq, param);
                }
                if (x.Operator is FilterOperator.IsNotEqualTo)
                {
                    var ne = Expression.NotEqual(body, rhs);
                    return Expression.Lambda<Func<TEntity, bool>>(ne, param);
                }
            }
            return _ => true;
        }

        /// <summary>
        /// Matching ignores case by upper-casing both sides: the filter value here with the
        /// invariant culture, and the column through a ToUpper call inside the expression.
        /// </summary>
        public static Expression<Func<TEntity, bool>> BuildStringFilter<TEntity>(
            FilterDescriptor x,
            Expression<Func<TEntity, string>> selector) where TEntity : IEntityBase
        {
            var value = (x.Value?.ToString() ?? string.Empty).ToUpperInvariant();

            var param = selector.Parameters[0];
            var body = selector.Body;

            // A null column is coalesced to empty before ToUpper, so such rows compare as an empty
            // string instead of failing. IsNull and IsNotNull still test the raw body.
            var nullSafe = Expression.Coalesce(body, Expression.Constant(string.Empty, typeof(string)));
            var toUpper = typeof(string).GetMethod(nameof(string.ToUpper), Type.EmptyTypes)!;
            var upperExpr = Expression.Call(nullSafe, toUpper);

            // EF.Functions.Like is found by reflection so that Contains becomes a LIKE predicate.
            // For Value "abc" the pattern is "%ABC%". The value is inserted without escaping, so
            // any % or _ in it still acts as a wildcard.
            var likeMethod = typeof(DbFunctionsExtensions).GetMethod(
                nameof(DbFunctionsExtensions.Like),
                new[] { typeof(DbFunctions), typeof(string), typeof(string) })!;
            var functions = Expression.Property(null, typeof(EF), nameof(EF.Functions));

            // Unknown operators produce a constant true body, which keeps every row.
            Expression bodyExpr = x.Operator switch
            {
                FilterOperator.IsNull => Expression.Equal(body, Expression.Constant(null, typeof(string))),
                FilterOperator.IsNotNull => Expression.NotEqual(body, Expression.Constant(null, typeof(string))),

                FilterOperator.IsEqualTo => Expression.Equal(upperExpr, Expression.Constant(value)),
                FilterOperator.IsNotEqualTo => Expression.NotEqual(upperExpr, Expression.Constant(value)),

                FilterOperator.Contains => Expression.Call(likeMethod, functions, upperExpr, Expression.Constant($"%{value}%")),
                FilterOperator.DoesNotContain => Expression.Not(
                    Expression.Call(likeMethod, functions, upperExpr, Expression.Constant($"%{value}%"))),

                _ => Expression.Constant(true)
            };

            return Expression.Lambda<Func<TEntity, bool>>(bodyExpr, param);
        }

        /// <summary>
        /// Only calendar days are compared: both the parsed value and the column are cut to Date. A
        /// value carrying a time of day therefore matches every row on that same day.
        /// </summary>
        public static Expression<Func<TEntity, bool>> BuildDateFilter<TEntity>(
            FilterDescriptor x,
            Expression<Func<TEntity, DateTime?>> selector) where TEntity : IEntityBase
        {
            DateTime? value = null;
            // DateTime.TryParse without a provider uses the current culture. A null or unparsable
            // Value leaves value null, and the method returns match-all once the null operators
            // have been checked.
            if (x.Value is not null && DateTime.TryParse(x.Value.ToString(), out var parsed))
                value = parsed.Date;

            var param = selector.Parameters[0];
            var body = selector.Body;

            var isNull = Expression.Equal(body, Expression.Constant(null, typeof(DateTime?)));
            var notNull = Expression.NotEqual(body, Expression.Constant(null, typeof(DateTime?)));
            // Reading .Value is only valid once the column is non-null. For that reason, each
            // comparison below joins this expression with notNull through AndAlso, so null rows
            // evaluate to false.
            var valueDate = Expression.Property(Expression.Property(body, nameof(Nullable<DateTime>.Value)), nameof(DateTime.Date));

            if (x.Operator is FilterOperator.IsNull)
                return Expression.Lambda<Func<TEntity, bool>>(isNull, param);
            if (x.Operator is FilterOperator.IsNotNull)
                return Expression.Lambda<Func<TEntity, bool>>(notNull, param);

            if (value is null) return _ => true;
            var rhs = Expression.Constant(value.Value.Date);
            return x.Operator switch
            {
                FilterOperator.IsEqualTo => Expression.Lambda<Func<TEntity, bool>>(
                    Expression.AndAlso(notNull, Expression.Equal(valueDate, rhs)), param),
                FilterOperator.IsGreaterThanOrEqualTo => Expression.Lambda<Func<TEntity, bool>>(
                    Expression.AndAlso(notNull, Expression.GreaterThanOrEqual(valueDate, rhs)), param),
                FilterOperator.IsLessThanOrEqualTo => Expression.Lambda<Func<TEntity, bool>>(
                    Expression.AndAlso(notNull, Expression.LessThanOrEqual(valueDate, rhs)), param),
                _ => (@_ => true)
            };
        }

        /// <summary>
        /// Value counts as true only for "TRUE" or "1" after trimming and upper-casing; anything
        /// else, null included, means false. IsEqualTo with an unrecognized value therefore selects
        /// the false rows, not all rows.
        /// </summary>
        public static Expression<Func<TEntity, bool>> BuildBoolFilter<TEntity>(
            FilterDescriptor x,
            Expression<Func<TEntity, bool>> selector) where TEntity : IEntityBase
        {
            var raw = (x.Value ?? "").ToString()?.Trim()?.ToUpperInvariant() ?? "";
            var value = raw == "TRUE" || raw == "1";

            var param = selector.Parameters[0];
            var body = selector.Body;

            if (x.Operator is FilterOperator.IsEqualTo)
            {
                var eq = Expression.Equal(body, Expression.Constant(value, typeof(bool)));
                return Expression.Lambda<Func<TEntity, bool>>(eq, param);
            }
            if (x.Operator is FilterOperator.IsNotEqualTo)
            {
                var ne = Expression.NotEqual(body, Expression.Constant(value, typeof(bool)));
                return Expression.Lambda<Func<TEntity, bool>>(ne, param);
            }

            return _ => true;
        }

        public static Expression<Func<TEntity, bool>> BuildIntFilter<TEntity>(
            FilterDescriptor x,
            Expression<Func<TEntity, int?>> selector) where TEntity : IEntityBase
        {
            // A null or non-integer Value returns match-all before the operator is even looked at.
            if (!int.TryParse((x.Value ?? "").ToString(), out var value))
                return _ => true;

            var param = selector.Parameters[0];
            var body = selector.Body;
            // The constant is typed int? to match the selector. Under lifted semantics, equality
            // and ordering comparisons against a null column give false, while IsNotEqualTo gives
            // true.
            var rhs = Expression.Constant(value, typeof(int?));

            Expression bodyExpr;
            switch (x.Operator)
            {
                case FilterOperator.IsEqualTo: bodyExpr = Expression.Equal(body, rhs); break;
                case FilterOperator.IsNotEqualTo: bodyExpr = Expression.NotEqual(body, rhs); break;
                case FilterOperator.IsGreaterThanOrEqualTo: bodyExpr = Expression.GreaterThanOrEqual(body, rhs); break;
                case FilterOperator.IsLessThanOrEqualTo: bodyExpr = Expression.LessThanOrEqual(body, rhs); break;
                default: return _ => true;
            }

            return Expression.Lambda<Func<TEntity, bool>>(bodyExpr, param);
        }

    }
}
