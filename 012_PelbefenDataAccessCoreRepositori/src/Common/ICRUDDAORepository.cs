/*
 * Adds asynchronous add, edit and Guid-based remove operations to the read-only repository
 * contract for BaseModel types.
 */
using System;
using System.Threading.Tasks;
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.DataAccess.Core.Repositories.Common
{
    public interface ICRUDDAORepository<TDAO> : IReadDAORepository<TDAO> where TDAO : BaseModel
    {
        Task AddAsync(TDAO model);

        Task EditAsync(TDAO model);

        Task RemoveAsync(Guid id);
    }
}
