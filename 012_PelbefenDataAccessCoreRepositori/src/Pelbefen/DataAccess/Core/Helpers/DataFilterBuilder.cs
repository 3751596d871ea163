/*
 * Rewrites a Kendo DataSourceRequest in place so that filters and sorts recognised by registered
 * providers become expression-based descriptors over TEntity. Providers are added fluently before
 * BuildAndApply, which inspects the first filter (recursing through composites) and every sort,
 * asking providers in registration order and keeping the first non-null expression. Unmatched
 * descriptors stay as they were, and top-level simple filters are recorded for later lookup
 * through GetFilterDescriptor.
 */
using System.Linq.Expressions;
using Kendo.Mvc;
using Kendo.Mvc.UI;

namespace Pelbefen.DataAccess.Core.Helpers;

public class DataFilterBuilder<TEntity>
{
	readonly List<FilterExpressionProvider> filterProviders = [];
	readonly List<SortExpressionProvider> sortProviders = [];

	/// <summary>
	/// Holds only top-level simple filters seen by BuildAndApply; filters nested in composites are
	/// not recorded, and entries build up across calls.
	/// </summary>
	readonly List<FilterDescriptor> _filters = [];

	public DataFilterBuilder<TEntity> AddFilterProvider(FilterExpressionProvider expressionProvider)
	{
		filterProviders.Add(expressionProvider);
		return this;
	}

	public DataFilterBuilder<TEntity> AddSortProvider(SortExpressionProvider sortProvider)
	{
		sortProviders.Add(sortProvider);
		return this;
	}

	public void BuildAndApply(DataSourceRequest request)
	{
		if (request == null)
			return;

		// Apply filters
		if (request.Filters?.Any() == true)
		{
			// Only the first filter entry is inspected; a composite is rewritten through its
			// children rather than replaced.
			if (request.Filters[0] is CompositeFilterDescriptor && request.Filters[0] is CompositeFilterDescriptor composite)
			{
				ApplyFilter(request.Filters[0]);
			}
			else if (request.Filters[0] is FilterDescriptor descriptor)
			{
				if (descriptor is not null)
				{
					_filters.Add(descriptor);
				}

				// The descriptor stays in _filters even if a provider swaps it out of the request,
				// so lookups still see the original member and value.
				Expression<Func<TEntity, bool>>? filterExpression = GetFilter(descriptor);

				if (filterExpression != null)
				{
					// Replace the descriptor with an expression-based filter
					request.Filters[0] = new ExpressionFilterDescriptor<TEntity>(filterExpression);
				}
			}
		}

		// Apply sorting
		if (request.Sorts?.Any() == true)
		{
			// Indexed so each sort can be replaced at its own position, keeping the request's sort
			// order.
			for (int i = 0; i < request.Sorts.Count; i++)
			{
				Expression<Func<TEntity, object>>? sortExpression = GetSort(request.Sorts[i]);
				if (sortExpression != null)
				{
					// Replace the sort with an expression-based sort descriptor
					request.Sorts[i] = new ExpressionSortDescriptor<TEntity>(request.Sorts[i], sortExpression);
				}
			}
		}
	}

	/// <summary>
	/// Recurses so nested composites, such as an OR group inside an AND group, have their simple
	/// leaves replaced at every depth.
	/// </summary>
	void ApplyFilter(IFilterDescriptor descriptor)
	{
		if (descriptor is CompositeFilterDescriptor composite)
		{
			for (int i = 0; i < composite.FilterDescriptors.Count; i++)
			{
				if (composite.FilterDescriptors[i] is FilterDescriptor filter)
				{
					Expression<Func<TEntity, bool>>? filterExpression = GetFilter(filter);

					if (filterExpression != null)
					{
						composite.FilterDescriptors[i] = new ExpressionFilterDescriptor<TEntity>(filterExpression);
					}
				}
				else
				{
					ApplyFilter(composite.FilterDescriptors[i]);
				}
			}
		}
	}

	/// <summary>
	/// First match wins, so a provider added earlier takes precedence over a later one for the same
	/// member.
	/// </summary>
	Expression<Func<TEntity, bool>>? GetFilter(FilterDescriptor descriptor)
	{
		foreach (var provider in filterProviders)
		{
			var expression = provider(descriptor);
			if (expression != null)
			{
				return expression;
			}
		}

		return null;
	}

	Expression<Func<TEntity, object>>? GetSort(SortDescriptor descriptor)
	{
		foreach (var provider in sortProviders)
		{
			var expression = provider(descriptor);
			if (expression != null)
			{
				return expression;
			}
		}

		return null;
	}

	/// <summary>
	/// Matches by substring, so "Name" also finds a filter on "UserName"; the earliest recorded
	/// match is returned.
	/// </summary>
	public FilterDescriptor? GetFilterDescriptor(string filter) => _filters.FirstOrDefault(x => x.Member.Contains(filter));

	/// <summary>
	/// A provider returns null to pass the descriptor on to the next provider.
	/// </summary>
	public delegate Expression<Func<TEntity, bool>>? FilterExpressionProvider(FilterDescriptor descriptor);

	public delegate Expression<Func<TEntity, object>>? SortExpressionProvider(SortDescriptor descriptor);
}
