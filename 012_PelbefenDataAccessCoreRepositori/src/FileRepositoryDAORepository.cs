using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Resources;
using Pelbefen.Shared;

namespace Pelbefen.DataAccess.Core.Repositories;

public class FileRepositoryDAORepository(EntityContext context, IMapper mapper) : CRUDDAORepository<FileRepository, FileRepositoryEF>(context, mapper)
{
    protected override DbSet<FileRepositoryEF> GetEntityRepository()
    {
        return _context.FileRepository;
    }

    /// <summary>
    /// Asynchronously retrieves the file repository entity that matches the specified file repository type.
    /// </summary>
    /// <param name="type">The file repository type used to filter the repository entity. Must be a valid value of <see
    /// cref="FileRepositoryType"/>.</param>
    /// <returns>A task representing the asynchronous operation. The task result contains a <see
    /// cref="DataAccessResult{FileRepository}"/> with the matching file repository entity if found; otherwise, its data
    /// is null.</returns>
    public async Task<DataAccessResult<FileRepository>> GetByTypeAsync(FileRepositoryType type)
    {
        // This is a synchronous query inside an async method, so it blocks the calling thread
        // until the database answers.
        var _repo = GetEntityRepository().Where(x => x.Type == type).FirstOrDefault();
        // Mapping is skipped when nothing matches, so the result wraps null instead of an empty
        // object.
        var _entity = _repo == null ? null : mapper.Map<FileRepository>(_repo);
        return new DataAccessResult<FileRepository>(_entity);
    }

    /// <summary>
    /// Asynchronously retrieves the default file repository entity from the data store.
    /// </summary>
    /// <remarks>Use this method to obtain the current default file repository configuration. The returned object
    /// reflects the state of the default repository at the time of the call. If no default repository is defined, the
    /// result will be null.</remarks>
    /// <returns>A <see cref="DataAccessResult{FileRepository}"/> containing the default file repository entity if one exists;
    /// otherwise, null.</returns>
    public async Task<DataAccessResult<FileRepository>> GetDefaultAsync()
    {
        // If more than one row has the default flag, the one returned is whichever the database
        // yields first.
        var _repo = await GetEntityRepository().Where(x => x.Default).FirstOrDefaultAsync();
        var _entity = _repo == null ? null : mapper.Map<FileRepository>(_repo);
        return new DataAccessResult<FileRepository>(_entity);
    }

    /// <summary>
    /// Sets the default flag to false for all file repositories except the one with the specified identifier.
    /// </summary>
    /// <remarks>This method does not affect the file repository with the specified identifier; only other file
    /// repositories will have their default flag updated. Use this method to ensure that only one repository is marked
    /// as default.</remarks>
    /// <param name="exceptId">The identifier of the file repository whose default flag should remain unchanged.</param>
    public async Task SetAllDefaultFalseExcept(Guid exceptId)
    {
        // The excepted id keeps whatever flag it has; this method never sets any repository to
        // true.
        var _FileRepositories = _context.FileRepository.Where(x => x.Id != exceptId);
        // A bulk UPDATE runs right away, outside SaveChanges, so tracked FileRepository entities
        // still show their old Default values afterwards.
        await _FileRepositories.ExecuteUpdateAsync(x => x.SetProperty(y => y.Default, false));
    }

    /// <summary>
    /// Returns the Name column for the id, or null when no repository has that id.
    /// </summary>
    public async Task<string?> GetFileName(Guid id)
    {
        var q = GetEntityRepository().Where(x => x.Id == id)
            .Select(x => x.Name);
        return await q.FirstOrDefaultAsync();
    }

    /// <summary>
    /// Asynchronously determines whether any file repository of the specified type exists in the data source.
    /// </summary>
    /// <param name="type">The type of file repository to search for.</param>
    /// <returns>true if a file repository of the specified type exists; otherwise, false.</returns>
    public Task<bool> Exists(FileRepositoryType type)
    {
        // Tells you only whether the type exists, not how many repositories have it.
        return GetEntityRepository().AnyAsync(x => x.Type == type);
    }
}
