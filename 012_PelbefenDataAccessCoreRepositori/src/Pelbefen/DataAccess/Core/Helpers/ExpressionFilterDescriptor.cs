/*
 * Wraps a caller-built predicate lambda as a Kendo filter descriptor, so the filter expression it
 * produces comes from that lambda instead of from member, operator and value.
 */
using Kendo.Mvc;
using System.Linq.Expressions;

#nullable disable

namespace Pelbefen.DataAccess.Core.Helpers
{
    public class ExpressionFilterDescriptor<TEntity> : FilterDescriptor
    {
        #region Properties

        Expression<Func<TEntity, bool>> filterExpression;

        #endregion

        #region Constructors

        /// <summary>
        /// Member, operator and value are copied from the incoming filter, so they still describe
        /// the filter while the lambda decides what matches.
        /// </summary>
        public ExpressionFilterDescriptor(FilterDescriptor baseFilter, Expression<Func<TEntity, bool>> filterExpression)
            : base(baseFilter.Member, baseFilter.Operator, baseFilter.Value)
        {
            this.filterExpression = filterExpression;
        }

        public ExpressionFilterDescriptor(Expression<Func<TEntity, bool>> filterExpression)
        {
            this.filterExpression = filterExpression;
        }

        #endregion

        #region Methods

        public static ExpressionFilterDescriptor<T> CreateForExpression<T>(Expression<Func<T, bool>> filterExpression)
        {
            return new ExpressionFilterDescriptor<T>(filterExpression);
        }

        /// <summary>
        /// Maps the lambda's first parameter to the parameter passed in, visits the lambda and
        /// returns only its body, which the caller combines under its own parameter.
        /// </summary>
        protected override Expression CreateFilterExpression(ParameterExpression parameterExpression)
        {
            var visitor = new SubstExpressionVisitor
            {
                subst = { [filterExpression.Parameters[0]] = parameterExpression }
            };

            var newExpression = visitor.Visit(filterExpression) as LambdaExpression;
            return newExpression!.Body;
        }

        #endregion
    }
}
