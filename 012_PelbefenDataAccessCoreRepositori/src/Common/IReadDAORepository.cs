/*
 * Read-only repository contract for BaseModel types: fetch all entities or one by Guid, each
 * optionally shaped by a DataQuery, with results wrapped in DataAccessResult, while Exists returns
 * a plain bool.
 */
using System;
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories.Common
{
    public interface IReadDAORepository<TDAO> where TDAO : BaseModel
    {
        Task<DataAccessResult<TDAO>> GetAllAsync();

        Task<DataAccessResult<TDAO>> GetAllAsync(DataQuery dataQuery);

        Task<DataAccessResult<TDAO>> GetAsync(Guid id);

        Task<DataAccessResult<TDAO>> GetAsync(Guid id, DataQuery dataQuery);

        Task<bool> Exists(Guid id);
    }
}
