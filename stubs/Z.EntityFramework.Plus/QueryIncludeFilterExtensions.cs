// Stands in for Z.EntityFramework.Plus.QueryIncludeFilterExtensions: IncludeFilter hands on to EF
// Core's Include, which also takes a filtered collection (Where, OrderBy, Skip, Take) in the path.
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;

namespace Z.EntityFramework.Plus;

public static class QueryIncludeFilterExtensions
{
    public static IQueryable<T> IncludeFilter<T, TChild>(this IQueryable<T> query, Expression<Func<T, TChild>> filter) where T : class
        => query.Include(filter);
}
