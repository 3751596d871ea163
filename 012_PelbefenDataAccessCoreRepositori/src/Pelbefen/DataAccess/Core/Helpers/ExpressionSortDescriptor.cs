/*
 * Pairs a Kendo sort's member and direction with a typed key selector, so callers can sort by
 * SortExpression while keeping the original descriptor's settings.
 */
using Kendo.Mvc;
using System.Linq.Expressions;

namespace Pelbefen.DataAccess.Core.Helpers
{
    public class ExpressionSortDescriptor<TEntity> : SortDescriptor
    {
        #region Constructors

        public ExpressionSortDescriptor(
            SortDescriptor baseDescriptor,
            Expression<Func<TEntity, object>> sortExpression)
            : base(baseDescriptor.Member, baseDescriptor.SortDirection)
        {
            SortExpression = sortExpression;
        }

        #endregion

        public Expression<Func<TEntity, object>> SortExpression { get; }
    }
}
