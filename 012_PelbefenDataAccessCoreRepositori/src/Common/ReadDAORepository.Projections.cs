using Kendo.Mvc;
using Kendo.Mvc.Extensions;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories.Common;

public abstract partial class ReadDAORepository<TDAO, TEntity>
{
    /// <summary>
    /// Runs a query already projected to rows (DTOs) with the grid request of the data query:
    /// its filters, the total count of the filtered rows, its sorts and its page.
    /// </summary>
    public async Task<DataAccessResult<T>> GetAllAsync<T>(IQueryable<T> query, DataQuery dataQuery) where T : class
    {
        var request = dataQuery?.DataSourceRequest;
        var filtered = request?.Filters?.Any() == true
            ? (IQueryable<T>)((IQueryable)query).Where(request.Filters)
            : query;

        var count = await filtered.CountAsync();

        var page = filtered.ApplySorts(request?.Sorts);
        var pageSize = request?.PageSize ?? 0;
        if (pageSize > 0)
        {
            var pageNumber = Math.Max(request!.Page, 1);
            page = page.Skip((pageNumber - 1) * pageSize).Take(pageSize);
        }

        var result = new DataAccessResult<T>(await page.ToListAsync());
        result.SetPage(request?.Page ?? 1);
        result.SetPageSize(pageSize > 0 ? pageSize : count);
        result.SetTotalCount(count);
        return result;
    }
}
