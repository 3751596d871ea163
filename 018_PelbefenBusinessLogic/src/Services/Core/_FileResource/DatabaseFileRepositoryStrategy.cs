namespace Pelbefen.BusinessLogic.Services.Core._FileResource;
using Microsoft.Extensions.Logging;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities;

using Pelbefen.Shared;


using System.Threading.Tasks;

//Represents which file location this file gets stored on. Ex. DatabaseFileRepositoryStrategy
public sealed class DatabaseFileRepositoryStrategy : IFileRepositoryStrategy
{
	readonly ILogger logger;
	readonly DAOContext context;

	/// <summary>
	/// Constructs a new instance for this storage strategy
	/// </summary>
	/// <param name="logger"></param>
	/// <param name="context"></param>
	public DatabaseFileRepositoryStrategy(
		ILogger logger,
		DAOContext context)
	{
		this.logger = logger;
		this.context = context;
	}

	/// <summary>
	/// Content stays on the FileResource entity itself; this only points the resource at the
	/// database repository.
	/// </summary>
	public async Task<Guid?> CreateAsync(FileResource fileResource)
	{
		logger?.LogDebug("[Create] File location - database");


		var databaseFileRepository = (await context.FileRepositoryDAORepository.GetByTypeAsync(FileRepositoryType.DataBase)).Data
			.FirstOrDefault();
		// Without a database repository row, the resource gets no repository id and null is
		// returned.
		if (databaseFileRepository is null)
		{
			logger?.LogDebug("[Create] DB file repository was null");
			return null;
		}

		fileResource.FileRepositoryId = databaseFileRepository.Id;

		// Null is returned on success as well, so the result cannot tell success from a missing
		// repository.
		return null; // <-- create succeeded, file stored in database (fileresource.content) since that's what the FileResource-entity is mapped towards
	}

	public async Task<FileResource> GetAsync(FileResource fileResource)
	{
		logger?.LogDebug("[Get] File location - database");
		logger?.LogDebug($"[Get] File: {fileResource.Content?.Length ?? -1} {fileResource.ContentType} {fileResource.Name}");

		// Content is loaded lazily; when already present, the stored ContentLength is kept
		// unchanged.
		if (fileResource.Content is null)
		{
			fileResource.Content = await this.context.FileResourceRepository.GetContent(fileResource.Id); ;
			fileResource.ContentLength = fileResource.Content.Length;
		}

		return fileResource;
	}

	public Task<bool> RemoveAsync(FileResource fileResource)
	{
		// Nothing to delete here, since the content is removed with the resource row.
		return Task.FromResult(true); // <-- remove succeeded
	}

	public async Task<bool> UpdateAsync(FileResource fileResource)
	{
		// Empty content is rejected and the resource is left untouched.
		if (!fileResource.Content.Any())
			return false;

		logger?.LogDebug("[Update] File location - database");

		if (fileResource.FileRepository is not null)
		{
			// Keeping only the id stops the attached repository from being saved again as a new
			// one.
			fileResource.FileRepositoryId = fileResource.FileRepository.Id; // If repo is added to fileResource in FileResource.addFileResource, we want to prevent fileResourceDaoRepository from trying to add the supplied repo to the database as a new repository
			fileResource.FileRepository = null;
		}

		// Length is recomputed so it matches the content being saved.
		fileResource.ContentLength = fileResource.Content.Length;
		return true;
	}
}
