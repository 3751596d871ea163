/*
 * Read contract for BaseModelBO-derived models: fetch one by id or fetch all, each with an
 * overload that also takes a DataQuery.
 */
using Pelbefen.BusinessLogic.CMDB.Common.Models;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Common.Repositories
{
    public interface IReadRepository<TModel> where TModel : BaseModelBO
    {
        Task<TModel> GetAsync(Guid id);
        Task<TModel> GetAsync(Guid id, DataQuery dataQuery);

        Task<IEnumerable<TModel>> GetAllAsync();
        Task<IEnumerable<TModel>> GetAllAsync(DataQuery dataQuery);
    }
}
