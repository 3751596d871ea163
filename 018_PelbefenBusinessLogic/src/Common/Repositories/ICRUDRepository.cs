/*
 * Extends the read repository contract with asynchronous add, edit and remove-by-id operations on
 * BaseModelBO-derived models.
 */
using Pelbefen.BusinessLogic.CMDB.Common.Models;

namespace Pelbefen.BusinessLogic.Common.Repositories
{
    public interface ICRUDRepository<TModel> : IReadRepository<TModel> where TModel : BaseModelBO
    {
        Task AddAsync(TModel model);

        Task EditAsync(TModel model);

        Task RemoveAsync(Guid id);
    }
}
