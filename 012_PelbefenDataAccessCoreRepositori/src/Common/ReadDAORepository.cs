/*
 * An abstract read-side repository over an EF Core entity set that the subclass supplies through
 * GetEntityRepository, returning rows mapped by AutoMapper to TDAO inside a DataAccessResult. List
 * reads can run a DataQuery on the set and then fill in page, page size and total count. Single
 * and id-list reads fetch entities first and then explicitly load the navigation paths named in
 * DataQuery.With into them before mapping. The protected Build*Filter and FirstString helpers turn
 * a Kendo FilterDescriptor or a multi-valued column into expressions that subclasses can use for
 * filtering and sorting.
 */
using System.Linq.Expressions;
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Specifications;

using Pelbefen.DataAccess.Core.Extensions;

using Kendo.Mvc;

namespace Pelbefen.DataAccess.Core.Repositories.Common;

public abstract partial class ReadDAORepository<TDAO, TEntity> : BaseDAORepository, IReadDAORepository<TDAO>
    where TDAO : BaseModel
    where TEntity : class, IEntityBase
{
    protected abstract DbSet<TEntity> GetEntityRepository();

    public ReadDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
    {
    }

    public virtual async Task<DataAccessResult<TDAO>> GetAllAsync()
    {
        var entities = await GetEntityRepository().ToListAsync();
        return new DataAccessResult<TDAO>(MapEntityList(entities));
    }

    /// <summary>
    /// Retrieves all records as no tracking. Used for lists to improve performance
    /// </summary>
    public async Task<DataAccessResult<TDAO>> GetAllAsNoTrackingAsync(Pelbefen.Utilities.DataQueries.DataQuery? dataQuery = null)
    {
        return await GetAllAsync(GetEntityRepository().AsNoTracking(), dataQuery ?? new Pelbefen.Utilities.DataQueries.DataQuery());
    }

    public async Task<bool> AnyAsync()
    {
        return await GetEntityRepository().AnyAsync();
    }

    public virtual Task<DataAccessResult<TDAO>> GetAllAsync(DataQuery dataQuery)
    {
        return GetAllAsync(GetEntityRepository(), dataQuery);
    }

    public virtual async Task<DataAccessResult<TDAO>> GetAllAsync(IQueryable<TEntity> query, DataQuery dataQuery)
    {
        // A missing request or a page size of 0 counts as "not paged", so the list length then
        // serves as the total.
        var isPageRequest = (dataQuery?.DataSourceRequest?.PageSize ?? 0) != 0;

        var entities = await query.ApplyDataQuery(dataQuery).ToListAsync();

        var count = entities.Count;

        if (isPageRequest)
        {
            // When paging, the total is recounted over the query with only the request's filters,
            // so it reflects all matches: with 53 matches and a page size of 20, entities holds 20
            // and count is 53.
            count = await query.ApplyFilter(dataQuery.DataSourceRequest?.Filters).CountAsync();
        }

        var result = new DataAccessResult<TDAO>(MapEntityList(entities));
        result.SetPage(dataQuery.DataSourceRequest?.Page ?? 1);
        // Without a page size, the page size falls back to the count, so 12 rows give page 1, size
        // 12, total 12.
        result.SetPageSize(dataQuery.DataSourceRequest?.PageSize ?? count);
        result.SetTotalCount(count);
        return result;
    }

    public virtual async Task<DataAccessResult<TDAO>> GetAsync(Guid id)
    {
        // FindAsync looks up by primary key and may return an entity already tracked by the
        // context; a miss yields a result holding default.
        var entity = await GetEntityRepository().FindAsync(id);
        return new DataAccessResult<TDAO>(entity == null ? default! : MapEntity(entity));
    }

    public virtual async Task<DataAccessResult<TDAO>> GetAsync(Guid id, DataQuery dataQuery)
    {
        var entity = await GetEntityRepository().FindAsync(id);
        if (entity != null)
        {
            // Navigations are loaded into the tracked entity before mapping, so the mapper sees
            // them.
            await ApplyIncludesAsync(entity, dataQuery);
        }

        return new DataAccessResult<TDAO>(entity == null ? default! : MapEntity(entity));
    }

    /// <summary>
    /// The id and the specification are combined into one query, so this is true only when that row
    /// exists and satisfies the specification.
    /// </summary>
    public Task<bool> Any(Guid id, Specification<TEntity> specification)
    {
        return GetEntityRepository()
             .Where(x => x.Id == id)
             .Where(specification.ToExpression())
             .AnyAsync();
    }

    public async virtual Task<DataAccessResult<TDAO>> GetAsync(List<Guid> ids)
    {
        // Contains is translated to an IN over the ids; an empty list yields no rows and a
        // repeated id yields its row once.
        var entities = await GetEntityRepository().Where(c => ids.Contains(c.Id)).ToListAsync();
        return new DataAccessResult<TDAO>(entities == null ? null : MapEntityList(entities));
    }

    public async virtual Task<DataAccessResult<TDAO>> GetAsync(List<Guid> ids, DataQuery dataQuery)
    {
        var entities = await GetEntityRepository().Where(c => ids.Contains(c.Id)).ToListAsync();
        foreach (var entity in entities)
        {
            // Each entity is loaded with its own queries, one per include path.
            await ApplyIncludesAsync(entity, dataQuery);
        }

        return new DataAccessResult<TDAO>(entities == null ? null : MapEntityList(entities));
    }

    public async virtual Task<DataAccessResult<TDAO>> GetAsync(IQueryable<TEntity> query, List<Guid> ids, DataQuery dataQuery)
    {
        // The caller's query is used as the base, so any filters or tracking options it carries
        // apply to this lookup.
        var entities = await query.Where(c => ids.Contains(c.Id)).ToListAsync();
        foreach (var entity in entities)
        {
            await ApplyIncludesAsync(entity, dataQuery);
        }

        return new DataAccessResult<TDAO>(entities == null ? null : MapEntityList(entities));
    }

    public async virtual Task<DataAccessResult<TDAO>> GetAsync(IQueryable<TEntity> query, Guid id, DataQuery dataQuery)
    {
        var entity = await query.FirstOrDefaultAsync(c => c.Id == id);
        // A missing row passes null here, which ApplyIncludesAsync ignores.
        await ApplyIncludesAsync(entity, dataQuery);
        return new DataAccessResult<TDAO>(entity == null ? default! : MapEntity(entity));
    }

    /// <summary>
    /// Each With entry is a dot path whose first segment is a navigation on the entity; any
    /// remaining segments go to Include on that navigation's query. For "Orders.Lines.Product",
    /// Orders is loaded with Include("Lines.Product").
    /// </summary>
    protected async Task ApplyIncludesAsync(TEntity entity, DataQuery dataQuery)
    {
        if (entity == null)
            return;

        if (dataQuery.With != null)
        {
            foreach (var include in dataQuery.With)
            {
                var parts = include.Split('.');
                string? thenInclude = null;

                if (parts.Length > 1)
                {
                    thenInclude = string.Join(".", parts.Skip(1).ToList());
                }

                // The member's CLR type decides between collection and reference loading; a name
                // that is not a member of the entity makes EF Core throw.
                var navigationPropertyType = _context.Entry(entity).Member(parts[0]).Metadata.ClrType;

                if (typeof(System.Collections.IEnumerable).IsAssignableFrom(navigationPropertyType))
                {
                    // This is a collection navigation property
                    if (thenInclude == null)
                    {
                        await _context.Entry(entity).Collection(parts[0]).LoadAsync();
                    }
                    else
                    {
                        // The object-typed overload gives an IQueryable on which the string-path
                        // Include can be applied.
                        await _context.Entry(entity).Collection<object>(parts[0]).Query().Include(thenInclude).LoadAsync();
                    }
                }
                else
                {
                    // This is a reference navigation property
                    if (thenInclude == null)
                    {
                        await _context.Entry(entity).Reference(parts[0]).LoadAsync();
                    }
                    else
                    {
                        await _context.Entry(entity).Reference<object>(parts[0]).Query().Include(thenInclude).LoadAsync();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Matches on the key alone, without loading the row.
    /// </summary>
    public override Task<bool> Exists(Guid id)
    {
        return this.GetEntityRepository().AnyAsync(x => x.Id == id);
    }

    /// <summary>
    /// Every read result in this class goes through MapEntity or MapEntityList, so overriding them
    /// changes the mapping for all reads.
    /// </summary>
    public virtual TDAO MapEntity(TEntity entity)
    {
        return mapper.Map<TDAO>(entity);
    }

    public virtual List<TDAO> MapEntityList(List<TEntity> entities)
    {
        return mapper.Map<List<TDAO>>(entities);
    }

    /// <summary>
    /// These helpers delegate to ExpressionHelper so subclasses can turn a FilterDescriptor into a
    /// predicate on one column.
    /// </summary>
    protected Expression<Func<TEntity, bool>> BuildGuidFilter(FilterDescriptor x, Expression<Func<TEntity, Guid?>> selector)
    {
        return ExpressionHelper.BuildGuidFilter(x, selector);
    }

    protected Expression<Func<TEntity, bool>> BuildStringFilter(FilterDescriptor x, Expression<Func<TEntity, string>> selector)
    {
        return ExpressionHelper.BuildStringFilter(x, selector);
    }

    protected Expression<Func<TEntity, bool>> BuildDateFilter(FilterDescriptor x, Expression<Func<TEntity, DateTime?>> selector)
    {
        return ExpressionHelper.BuildDateFilter(x, selector);
    }

    protected Expression<Func<TEntity, bool>> BuildBoolFilter(FilterDescriptor x, Expression<Func<TEntity, bool>> selector)
    {
        return ExpressionHelper.BuildBoolFilter(x, selector);
    }

    /// <summary>
    /// A text filter on a column that joins several values of the row (its organizations' names, its
    /// roles): the row matches when one of its values contains the text, and "does not contain" when
    /// none does.
    /// </summary>
    protected Expression<Func<TEntity, bool>> BuildStringsFilter(FilterDescriptor x, Expression<Func<TEntity, IEnumerable<string>>> selector)
    {
        // Both sides are upper-cased, so matching ignores case. A null value becomes empty text,
        // which matches any row with at least one value.
        var text = (x.Value?.ToString() ?? string.Empty).ToUpper();
        Expression<Func<string, bool>> contains = v => v.ToUpper().Contains(text);
        // Enumerable.Any is built as an expression call rather than compiled, so the whole
        // predicate stays a query expression.
        Expression any = Expression.Call(typeof(Enumerable), nameof(Enumerable.Any), [typeof(string)], selector.Body, contains);
        // Reusing the selector's parameters binds the body's references to the row; every operator
        // other than DoesNotContain is treated as "contains".
        return Expression.Lambda<Func<TEntity, bool>>(x.Operator == FilterOperator.DoesNotContain ? Expression.Not(any) : any, selector.Parameters);
    }

    /// <summary>
    /// The sort key of a column that joins several values of the row: the first of them in order.
    /// </summary>
    protected Expression<Func<TEntity, object>> FirstString(Expression<Func<TEntity, IEnumerable<string>>> selector)
    {
        // Min over the strings picks the lowest value as the key, and the lambda is typed to
        // return object.
        return Expression.Lambda<Func<TEntity, object>>(Expression.Call(typeof(Enumerable), nameof(Enumerable.Min), [typeof(string)], selector.Body), selector.Parameters);
    }

    /// <summary>
    /// Same delegation pattern as the other single-column filters, for nullable int columns.
    /// </summary>
    protected Expression<Func<TEntity, bool>> BuildIntFilter(FilterDescriptor x, Expression<Func<TEntity, int?>> selector)
    {
        return ExpressionHelper.BuildIntFilter(x, selector);
    }

}
