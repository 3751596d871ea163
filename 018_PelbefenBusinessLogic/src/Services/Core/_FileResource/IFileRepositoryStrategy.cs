/*
 * Storage strategy contract for FileResource records. Create returns a nullable Guid, update and
 * remove report success as a bool, and get may return null.
 */
using Pelbefen.Domain.Entities;

namespace Pelbefen.BusinessLogic.Services.Core._FileResource
{
    public interface IFileRepositoryStrategy
    {
        Task<Guid?> CreateAsync(FileResource fileResource);
        Task<bool> UpdateAsync(FileResource fileResource);
        Task<FileResource?> GetAsync(FileResource fileResource);
        Task<bool> RemoveAsync(FileResource fileResource);
    }
}
