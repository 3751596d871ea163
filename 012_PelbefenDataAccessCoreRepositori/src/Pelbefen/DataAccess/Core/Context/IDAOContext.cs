/*
 * Unit-of-work contract: commit asynchronously with an int result, or roll back.
 */
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Context
{
    public interface IDAOContext
    {
        Task<int> CommitAsync();
        void Rollback();
    }
}
