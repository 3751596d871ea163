// Stands in for Kendo.Mvc.Extensions.QueryableExtensions (Telerik UI for ASP.NET Core):
// filtering, sorting, paging, grouping and aggregates of a grid request over IQueryable or
// IEnumerable data.
using System.Collections;
using System.Linq.Expressions;
using System.Reflection;
using Kendo.Mvc.Infrastructure;
using Kendo.Mvc.UI;

namespace Kendo.Mvc.Extensions;

public static class QueryableExtensions
{
    /// <summary>
    /// Filters, counts, aggregates, sorts (group members first), pages and groups the data as
    /// the request says. Total is the row count after filtering and before paging.
    /// </summary>
    public static DataSourceResult ToDataSourceResult(this IEnumerable enumerable, DataSourceRequest request)
    {
        var queryable = AsQueryable(enumerable);
        var method = typeof(QueryableExtensions)
            .GetMethod(nameof(CreateDataSourceResult), BindingFlags.NonPublic | BindingFlags.Static)!
            .MakeGenericMethod(queryable.ElementType, queryable.ElementType);
        var identity = typeof(QueryableExtensions)
            .GetMethod(nameof(Identity), BindingFlags.NonPublic | BindingFlags.Static)!
            .MakeGenericMethod(queryable.ElementType);
        var selector = Delegate.CreateDelegate(typeof(Func<,>).MakeGenericType(queryable.ElementType, queryable.ElementType), identity);

        try
        {
            return (DataSourceResult)method.Invoke(null, new object[] { queryable, request, selector })!;
        }
        catch (TargetInvocationException e) when (e.InnerException != null)
        {
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            throw;
        }
    }

    /// <summary>
    /// As ToDataSourceResult, with each row of the page turned into TResult by selector.
    /// </summary>
    public static DataSourceResult ToDataSourceResult<TModel, TResult>(this IEnumerable<TModel> enumerable, DataSourceRequest request, Func<TModel, TResult> selector)
    {
        return CreateDataSourceResult(enumerable as IQueryable<TModel> ?? enumerable.AsQueryable(), request, selector);
    }

    public static Task<DataSourceResult> ToDataSourceResultAsync(this IEnumerable enumerable, DataSourceRequest request)
    {
        return Task.Run(() => enumerable.ToDataSourceResult(request));
    }

    /// <summary>
    /// Rows for a tree list. With filters, the ancestors of every matching row are kept too, so
    /// the tree stays connected. Rows keep their source order unless the request sorts.
    /// </summary>
    public static TreeDataSourceResult ToTreeDataSourceResult<TModel, T1, T2>(this IEnumerable<TModel> enumerable, DataSourceRequest request,
        Expression<Func<TModel, T1>> idSelector, Expression<Func<TModel, T2>> parentIDSelector)
    {
        return enumerable.ToTreeDataSourceResult(request, idSelector, parentIDSelector, model => model);
    }

    public static TreeDataSourceResult ToTreeDataSourceResult<TModel, T1, T2, TResult>(this IEnumerable<TModel> enumerable, DataSourceRequest request,
        Expression<Func<TModel, T1>> idSelector, Expression<Func<TModel, T2>> parentIDSelector, Func<TModel, TResult> selector)
    {
        request ??= new DataSourceRequest();
        var all = enumerable.ToList();
        var getId = idSelector.Compile();
        var getParentId = parentIDSelector.Compile();

        IEnumerable<TModel> rows = all;
        var filters = request.Filters ?? new List<IFilterDescriptor>();
        if (filters.Any())
        {
            var matches = ((IQueryable<TModel>)all.AsQueryable().Where(filters)).ToList();
            var kept = new HashSet<TModel>(matches, ReferenceEqualityComparer.Instance as IEqualityComparer<TModel> ?? EqualityComparer<TModel>.Default);
            var byId = all.Where(x => getId(x) != null).ToLookup(x => (object)getId(x));

            var pending = new Queue<TModel>(matches);
            while (pending.Count > 0)
            {
                object parentId = getParentId(pending.Dequeue());
                if (parentId == null)
                {
                    continue;
                }

                foreach (var parent in byId[parentId])
                {
                    if (kept.Add(parent))
                    {
                        pending.Enqueue(parent);
                    }
                }
            }

            rows = all.Where(kept.Contains).ToList();
        }

        var queryable = rows.AsQueryable();
        var sorts = request.Sorts ?? new List<SortDescriptor>();
        if (sorts.Any())
        {
            queryable = (IQueryable<TModel>)queryable.Sort(sorts);
        }

        var result = new TreeDataSourceResult
        {
            Data = queryable.ToList().Select(selector).ToList()
        };

        var aggregates = request.Aggregates ?? new List<AggregateDescriptor>();
        if (aggregates.Any(a => a.Aggregates.Any()))
        {
            result.AggregateResults = rows
                .GroupBy(x => getParentId(x)?.ToString() ?? string.Empty)
                .ToDictionary(g => g.Key, g => (IEnumerable<AggregateResult>)Aggregate(g.AsQueryable(), aggregates));
        }

        return result;
    }

    /// <summary>
    /// All filters must match (they are joined with "and").
    /// </summary>
    public static IQueryable Where(this IQueryable source, IEnumerable<IFilterDescriptor> filterDescriptors)
    {
        var filters = filterDescriptors?.Where(f => f != null).ToList() ?? new List<IFilterDescriptor>();
        if (filters.Count == 0)
        {
            return source;
        }

        var parameter = Expression.Parameter(source.ElementType, "item");
        var previous = FilterExpressionBuilder.LiftMemberAccess;
        Expression body;
        try
        {
            FilterExpressionBuilder.LiftMemberAccess = IsInMemory(source);
            body = filters.Select(f => f.CreateFilterExpression(parameter)).Aggregate(Expression.AndAlso);
        }
        finally
        {
            FilterExpressionBuilder.LiftMemberAccess = previous;
        }

        var predicate = Expression.Lambda(body, parameter);
        return source.Provider.CreateQuery(Expression.Call(
            typeof(Queryable), nameof(Queryable.Where), new[] { source.ElementType }, source.Expression, Expression.Quote(predicate)));
    }

    /// <summary>
    /// Sorts by each descriptor in turn (the first is the primary order).
    /// </summary>
    public static IQueryable Sort(this IQueryable source, IEnumerable<SortDescriptor> sortDescriptors)
    {
        var lift = IsInMemory(source);
        var first = true;

        foreach (var sort in sortDescriptors?.Where(s => s != null && !string.IsNullOrEmpty(s.Member)) ?? Enumerable.Empty<SortDescriptor>())
        {
            var parameter = Expression.Parameter(source.ElementType, "item");
            var key = MemberAccess.Build(parameter, sort.Member, lift);
            var methodName = first
                ? (sort.SortDirection == ListSortDirection.Ascending ? nameof(Queryable.OrderBy) : nameof(Queryable.OrderByDescending))
                : (sort.SortDirection == ListSortDirection.Ascending ? nameof(Queryable.ThenBy) : nameof(Queryable.ThenByDescending));

            source = source.Provider.CreateQuery(Expression.Call(
                typeof(Queryable), methodName, new[] { source.ElementType, key.Type }, source.Expression,
                Expression.Quote(Expression.Lambda(key, parameter))));
            first = false;
        }

        return source;
    }

    private static DataSourceResult CreateDataSourceResult<TModel, TResult>(IQueryable<TModel> source, DataSourceRequest request, Func<TModel, TResult> selector)
    {
        request ??= new DataSourceRequest();
        var result = new DataSourceResult();

        var filtered = source;
        var filters = request.Filters ?? new List<IFilterDescriptor>();
        if (filters.Any())
        {
            filtered = (IQueryable<TModel>)filtered.Where(filters);
        }

        result.Total = filtered.Count();

        var aggregates = (request.Aggregates ?? new List<AggregateDescriptor>()).Where(a => a.Aggregates.Any()).ToList();
        if (aggregates.Any())
        {
            result.AggregateResults = Aggregate(filtered, aggregates);
        }

        var groups = (request.Groups ?? new List<GroupDescriptor>()).Where(g => !string.IsNullOrEmpty(g.Member)).ToList();
        var sorts = new List<SortDescriptor>(groups);
        sorts.AddRange(request.Sorts ?? new List<SortDescriptor>());

        // Kendo adds this fallback order only when the query provider is Entity Framework. This
        // stub adds it for every provider that is not in-memory LINQ (EnumerableQuery).
        if (sorts.Count == 0 && request.PageSize > 0 && !IsInMemory(source))
        {
            // Databases page unordered rows unpredictably; order by the first plain column.
            var member = FirstSortableProperty(typeof(TModel));
            if (member != null)
            {
                sorts.Add(new SortDescriptor(member, ListSortDirection.Ascending));
            }
        }

        var data = filtered;
        if (sorts.Any())
        {
            data = (IQueryable<TModel>)data.Sort(sorts);
        }

        if (request.PageSize > 0)
        {
            var skip = (request.Page - 1) * request.PageSize;
            if (skip > 0)
            {
                data = data.Skip(skip);
            }

            data = data.Take(request.PageSize);
        }

        var rows = data.ToList();

        result.Data = groups.Any()
            ? BuildGroups(rows, groups, 0, filtered, aggregates, selector)
            : rows.Select(selector).ToList();

        return result;
    }

    /// <summary>
    /// Groups one page of rows, level by level. Group aggregates cover every filtered row of the
    /// group, not only those on the page.
    /// </summary>
    private static List<AggregateFunctionsGroup> BuildGroups<TModel, TResult>(List<TModel> rows, List<GroupDescriptor> groups, int level,
        IQueryable<TModel> scope, List<AggregateDescriptor> aggregates, Func<TModel, TResult> selector)
    {
        var descriptor = groups[level];
        var parameter = Expression.Parameter(typeof(TModel), "item");
        var key = MemberAccess.Build(parameter, descriptor.Member, lift: true);
        var getKey = Expression.Lambda<Func<TModel, object>>(Expression.Convert(key, typeof(object)), parameter).Compile();
        var hasSubgroups = level + 1 < groups.Count;

        var result = new List<AggregateFunctionsGroup>();
        foreach (var group in rows.GroupBy(getKey))
        {
            var groupScope = aggregates.Any()
                ? (IQueryable<TModel>)scope.Where(new IFilterDescriptor[] { new FilterDescriptor(descriptor.Member, FilterOperator.IsEqualTo, group.Key) })
                : scope;

            result.Add(new AggregateFunctionsGroup
            {
                Key = group.Key,
                Member = descriptor.Member,
                HasSubgroups = hasSubgroups,
                Items = hasSubgroups
                    ? BuildGroups(group.ToList(), groups, level + 1, groupScope, aggregates, selector)
                    : group.Select(selector).ToList(),
                Aggregates = aggregates.Any()
                    ? Aggregate(groupScope, aggregates)
                        .GroupBy(a => a.Member)
                        .ToDictionary(g => g.Key, g => g.ToDictionary(a => a.AggregateMethodName, a => a.Value))
                    : new Dictionary<string, Dictionary<string, object>>()
            });
        }

        return result;
    }

    private static List<AggregateResult> Aggregate<TModel>(IQueryable<TModel> source, IEnumerable<AggregateDescriptor> aggregates)
    {
        var result = new List<AggregateResult>();

        foreach (var descriptor in aggregates)
        {
            foreach (var function in descriptor.Aggregates)
            {
                var member = function.SourceField ?? descriptor.Member;
                result.Add(new AggregateResult(Compute(source, member, function.AggregateMethodName), member, function.AggregateMethodName));
            }
        }

        return result;
    }

    /// <summary>
    /// Count counts rows. Sum and Average take numbers; Min and Max any comparable member. Empty
    /// data gives 0 for Sum and null for Average, Min and Max.
    /// </summary>
    private static object Compute<TModel>(IQueryable<TModel> source, string member, string methodName)
    {
        if (methodName == "Count")
        {
            return source.Count();
        }

        var parameter = Expression.Parameter(typeof(TModel), "item");
        Expression value = MemberAccess.Build(parameter, member, IsInMemory(source));
        var valueType = Nullable.GetUnderlyingType(value.Type) ?? value.Type;

        if (methodName is "Sum" or "Average")
        {
            var numberType = valueType switch
            {
                _ when valueType == typeof(int) || valueType == typeof(short) || valueType == typeof(byte) || valueType == typeof(sbyte) || valueType == typeof(ushort) => typeof(int),
                _ when valueType == typeof(long) || valueType == typeof(uint) => typeof(long),
                _ when valueType == typeof(float) => typeof(float),
                _ when valueType == typeof(double) => typeof(double),
                _ when valueType == typeof(decimal) || valueType == typeof(ulong) => typeof(decimal),
                _ => throw new ArgumentException($"{methodName} needs a numeric member; '{member}' is {valueType.Name}.")
            };
            valueType = numberType;
        }

        var resultType = valueType.IsValueType ? typeof(Nullable<>).MakeGenericType(valueType) : valueType;
        if (value.Type != resultType)
        {
            value = Expression.Convert(value, resultType);
        }

        var values = source.Provider.CreateQuery(Expression.Call(
            typeof(Queryable), nameof(Queryable.Select), new[] { typeof(TModel), resultType }, source.Expression,
            Expression.Quote(Expression.Lambda(value, parameter))));

        var method = methodName is "Sum" or "Average"
            ? typeof(Queryable).GetMethods().Single(m => m.Name == methodName && !m.IsGenericMethod
                && m.GetParameters().Length == 1
                && m.GetParameters()[0].ParameterType == typeof(IQueryable<>).MakeGenericType(resultType))
            : typeof(Queryable).GetMethods().Single(m => m.Name == methodName && m.IsGenericMethod
                && m.GetGenericArguments().Length == 1 && m.GetParameters().Length == 1)
                .MakeGenericMethod(resultType);

        var call = Expression.Call(method, values.Expression);
        var execute = typeof(IQueryProvider).GetMethods()
            .Single(m => m.Name == nameof(IQueryProvider.Execute) && m.IsGenericMethod)
            .MakeGenericMethod(call.Type);

        try
        {
            return execute.Invoke(source.Provider, new object[] { call });
        }
        catch (TargetInvocationException e) when (e.InnerException != null)
        {
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            throw;
        }
    }

    private static string FirstSortableProperty(Type type)
    {
        return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
            .FirstOrDefault(p =>
            {
                var t = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
                return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(Guid) || t == typeof(decimal)
                    || t == typeof(DateTime) || t == typeof(DateTimeOffset) || t == typeof(TimeSpan);
            })?.Name;
    }

    private static IQueryable AsQueryable(IEnumerable enumerable)
    {
        ArgumentNullException.ThrowIfNull(enumerable);
        return enumerable as IQueryable ?? enumerable.AsQueryable();
    }

    private static bool IsInMemory(IQueryable source) => source is EnumerableQuery;

    private static T Identity<T>(T value) => value;
}
