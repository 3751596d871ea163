/*
 * Turns a DataQuery into query operators on an IQueryable. ApplyDataQuery runs the steps in order:
 * eager-loading includes, then filters, sorts and paging from the Kendo DataSourceRequest.
 * ApplyFilter first rewrites equal and not-equal filters on DateTime values into whole-day ranges,
 * then passes the list to the dynamic Where. Grouping is handed to GroupByMany.
 */
using Kendo.Mvc;
using Kendo.Mvc.Extensions;

using LinqKit;

using Microsoft.EntityFrameworkCore;

using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Utilities.DataQueries;

using System.Linq.Dynamic.Core;

namespace Pelbefen.DataAccess.Core.Extensions;

public static partial class QueryableExtensions {

	public static IQueryable<TEntity> ApplyIncludes<TEntity>(this IQueryable<TEntity> q, IEnumerable<string> includes) where TEntity : class {
		if (includes is null)
			return q;

		foreach (string include in includes)
			q = q.Include(include);

		return q;
	}

	public static IQueryable<TEntity> ApplyPages<TEntity>(this IQueryable<TEntity> q, int page, int pageSize) where TEntity : IEntityBase {

		// A zero or negative page counts as the first page, so the skip count is never negative.
		if (page <= 0)
			page = 1;

		// A pageSize of zero or less turns paging off and returns every row. For example, page 3
		// with pageSize 20 skips 40 rows and takes 20.
		if (pageSize > 0) {
			q = q.Skip((page - 1) * pageSize);
			q = q.Take(pageSize);
		}

		return q;
	}

	public static IQueryable<TEntity> ApplyDataQuery<TEntity>(this IQueryable<TEntity> q, DataQuery dataQuery) where TEntity : class, IEntityBase {
		// APPLY CORE FILTERING //
		q = q.ApplyIncludes(dataQuery.With);
		// APPLY client / DataSourceRequest // 
		q = q.ApplyFilter(dataQuery.DataSourceRequest?.Filters);
		q = q.ApplySorts(dataQuery.DataSourceRequest?.Sorts);
		// Paging comes after sorting, so Skip and Take work on the ordered sequence.
		if (dataQuery.DataSourceRequest is not null)
			q = q.ApplyPages(dataQuery.DataSourceRequest.Page, dataQuery.DataSourceRequest.PageSize);

		return q;
	}

	public static IQueryable<TEntity> ApplyFilter<TEntity>(this IQueryable<TEntity> q, IEnumerable<IFilterDescriptor> filterDescriptors) where TEntity : IEntityBase {

		if (filterDescriptors is null)
			return q;

		List<IFilterDescriptor> filters = [];
		foreach (IFilterDescriptor filterDescriptor in filterDescriptors) {

			// Equality on a date matches its whole calendar day: a value at 14:30 becomes midnight
			// inclusive to the next midnight exclusive. Other operators pass through unchanged.
			if (filterDescriptor is FilterDescriptor single && single.Value is DateTime filterDate) {
				DateTime start = filterDate.Date;
				DateTime end = start.AddDays(1);

				switch (single.Operator) {
					case FilterOperator.IsEqualTo:
						filters.AddRange(DateRange(single.Member, start, end));
						continue;

					case FilterOperator.IsNotEqualTo:
						filters.AddRange(DateNotInRange(single.Member, start, end));
						continue;
				}
			}

			filters.Add(filterDescriptor);
		}

		// The Where overload takes an untyped IQueryable, so the result is cast back to the entity
		// type.
		return (IQueryable<TEntity>)((IQueryable)q).Where(filters);
	}

	public static IEnumerable<GroupResult> ApplyGroups<TEntity>(this IQueryable<TEntity> q, params string[] keySelectors) where TEntity : IEntityBase
		=> q.GroupByMany(keySelectors);

	#region private static IEnumerable<IFilterDescriptor> Date[Not]InRange(string member, DateTime start, DateTime end)
	private static IEnumerable<IFilterDescriptor> DateRange(string member, DateTime start, DateTime end) {
		yield return new FilterDescriptor(member, FilterOperator.IsGreaterThanOrEqualTo, start);
		yield return new FilterDescriptor(member, FilterOperator.IsLessThan, end);
	}

	private static IEnumerable<IFilterDescriptor> DateNotInRange(string member, DateTime start, DateTime end) {
		// This is a single Or composite because a value can fall before the day or after it, and
		// separate descriptors would need both to hold.
		yield return new CompositeFilterDescriptor {
			LogicalOperator = FilterCompositionLogicalOperator.Or,
			FilterDescriptors = {
				new FilterDescriptor(member, FilterOperator.IsLessThan, start),
				new FilterDescriptor(member, FilterOperator.IsGreaterThanOrEqualTo, end)
			}
		};
	}
	#endregion
}
