using System.Linq.Expressions;
using Kendo.Mvc;
using Kendo.Mvc.Extensions;
using Pelbefen.DataAccess.Core.Helpers;

namespace Pelbefen.DataAccess.Core.Extensions;

public static partial class QueryableExtensions {

	/// <summary>
	/// Orders by each grid sort in turn, the first being the primary order. A sort that carries
	/// its own key expression (ExpressionSortDescriptor) orders by that key; any other orders by
	/// the named member.
	/// </summary>
	public static IQueryable<TEntity> ApplySorts<TEntity>(this IQueryable<TEntity> q, IEnumerable<SortDescriptor> sortDescriptors) {
		if (sortDescriptors is null)
			return q;

		bool first = true;
		foreach (SortDescriptor sort in sortDescriptors) {
			if (sort is null)
				continue;

			if (sort is ExpressionSortDescriptor<TEntity> expressionSort) {
				Expression<Func<TEntity, object>> key = expressionSort.SortExpression;
				bool ascending = sort.SortDirection == ListSortDirection.Ascending;
				q = first
					? (ascending ? q.OrderBy(key) : q.OrderByDescending(key))
					: (ascending ? ((IOrderedQueryable<TEntity>)q).ThenBy(key) : ((IOrderedQueryable<TEntity>)q).ThenByDescending(key));
				first = false;
				continue;
			}

			if (string.IsNullOrEmpty(sort.Member))
				continue;

			q = first
				? (IQueryable<TEntity>)((IQueryable)q).Sort([sort])
				: ThenBy(q, sort);
			first = false;
		}

		return q;
	}

	/// <summary>
	/// Adds a secondary order by the named member to an already ordered query.
	/// </summary>
	static IQueryable<TEntity> ThenBy<TEntity>(IQueryable<TEntity> q, SortDescriptor sort) {
		ParameterExpression parameter = Expression.Parameter(typeof(TEntity), "x");
		Expression key = parameter;
		foreach (string part in sort.Member.Split('.'))
			key = Expression.PropertyOrField(key, part);

		string method = sort.SortDirection == ListSortDirection.Ascending ? nameof(Queryable.ThenBy) : nameof(Queryable.ThenByDescending);
		return q.Provider.CreateQuery<TEntity>(Expression.Call(
			typeof(Queryable), method, [typeof(TEntity), key.Type], q.Expression,
			Expression.Quote(Expression.Lambda(key, parameter))));
	}
}
