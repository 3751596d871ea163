/*
 * Moves file content between callers and storage: uploads become in-memory FileResource entities,
 * and save, edit, remove and get each pick a storage strategy from FileRepositoryStrategyFactory
 * by repository type before touching FileResourceRepository. Save, edit and remove use the default
 * repository, while get prefers the resource's own repository. The shared DAOContext is also
 * handed to each factory. The obsolete methods read and write files directly in a DIR repository's
 * configured folder.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

using Newtonsoft.Json;

using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.Core._FileResource;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Core.FileRepository;


namespace Pelbefen.BusinessLogic.Services.Core;

public sealed class FileResourceService(DAOContext context)
{

	private readonly DAOContext _context = context;
	private readonly ICallingUserService callingUserService;
	private readonly ILogger logger;

	private string projectDataDirectory = Pelbefen.Shared.Path.ProjectDataDirectory("Web.API");


	/// <summary>
	/// The constructors chain to the primary one, so callingUserService stays null unless the
	/// three-argument form is used, and logger stays null with the primary form alone. Later code
	/// reads both through null-conditional access or passes them on.
	/// </summary>
	public FileResourceService(DAOContext context, ILogger logger) : this(context)
	{
		this.logger = logger;
	}


	public FileResourceService(DAOContext context, ICallingUserService callingUserService, ILogger logger) : this(context, logger)
	{
		this.callingUserService = callingUserService;
	}

	/// <summary>
	/// Buffers the whole upload in memory and returns a new entity scoped to the context's
	/// DralaDexId. Nothing is added to the context here, and FileRepositoryId is left null.
	/// </summary>
	public async Task<FileResource> CreateFileResource(IFormFile file)
	{

		// Create memory file
		var ms = new MemoryStream();
		await file.CopyToAsync(ms);


		return new()
		{
			Id				= Guid.NewGuid(),
			DralaDexId	= _context.DralaDexId,
			
			Name		    = file.FileName,

			Content		    = ms.ToArray(),
			ContentLength	= (int)file.Length,
			ContentType		= file.ContentType,
			
			FileRepositoryId = null

		};

	}

	public async Task<FileResource> SaveFileResource(FileResource fileResource)
	{
		var context = _context;

		// The Id is assigned before the strategy call, so the strategy and the stored entity see
		// the same value. An Id that is already set is kept.
		if (fileResource.Id == Guid.Empty)
		{
			fileResource.Id = Guid.NewGuid();
		}

		var defaultFileRepository	= (await context.FileRepositoryDAORepository.GetDefaultAsync()).Data.FirstOrDefault();

		var strategy				= new FileRepositoryStrategyFactory(logger, context).GetRepository(defaultFileRepository.Type);

		await strategy.CreateAsync(fileResource);

		fileResource.CreatedDate		= DateTime.UtcNow;
		fileResource.CreatedByUserId	= callingUserService?.IdentityId;


		context.FileResourceRepository.Add(fileResource);

		return fileResource;
	}
	
	public async Task<bool> EditFileResource(FileResource fileResource)
	{
		var context = _context;

		if (fileResource.Id == Guid.Empty)
		{
			throw new Exception("FileResource id was null");
		}

		var defaultFileRepository	= (await context.FileRepositoryDAORepository.GetDefaultAsync()).Data.FirstOrDefault();

		var strategy				= new FileRepositoryStrategyFactory(logger, context).GetRepository(defaultFileRepository.Type);
		// The strategy runs first. The entity is edited in the repository whatever the strategy
		// returns, and the strategy's result is what the caller gets.
		var result					= await strategy.UpdateAsync(fileResource);

		await context.FileResourceRepository.EditAsync(fileResource);

		return result;
	}
	
	public async Task<bool> RemoveFileResource(FileResource fileResource)
	{
		var context = _context;

		if (fileResource.Id == Guid.Empty)
		{
			throw new Exception("FileResource id was null");
		}

		var defaultFileRepository	= (await context.FileRepositoryDAORepository.GetDefaultAsync()).Data.FirstOrDefault();

		var strategy				= new FileRepositoryStrategyFactory(logger, context).GetRepository(defaultFileRepository.Type);
		var result					= await strategy.RemoveAsync(fileResource);

		// The record is removed only when the strategy reports success, so a false result leaves
		// the entity in place.
		if (result is true)
		{
			await context.FileResourceRepository.RemoveWithoutCommitAsync(fileResource.Id);
		}

		return result;
	}

	public Task<FileResource> GetFileResource(Guid fileId)
	{
		var fileResource = _context.FileResourceRepository.Get(fileId);

		return GetFileResource(fileResource);
	}

	public async Task<FileResource> GetFileResource(FileResource fileResource)
	{
		var context = _context;


		// Repository lookup order is the loaded navigation property, then the repository loaded by
		// FileRepositoryId, then the default repository. For example, a resource with
		// FileRepositoryId set but FileRepository not loaded gets it fetched and assigned here.
		if (fileResource.FileRepositoryId != null && fileResource.FileRepository == null)
		{
			var fileRepositoryResult = await context.FileRepositoryDAORepository.GetAsync(fileResource.FileRepositoryId.Value);

			fileResource.FileRepository = fileRepositoryResult.Data.FirstOrDefault();
		}

		var fileRepository = fileResource.FileRepository;

		// File repository is null. We can try get default repository
		if (fileRepository == null)
		{
			var fileRepositoryResult = await context.FileRepositoryDAORepository.GetDefaultAsync();

			fileRepository = fileRepositoryResult.Data.FirstOrDefault();
		}

		var strategy = new FileRepositoryStrategyFactory(logger, context).GetRepository(fileRepository!.Type);


		var result = await strategy.GetAsync(fileResource);

		return result;

	}

	/// <summary>
	/// The copy gets a new Id and the current DralaDexId, and takes its name and content from the
	/// loaded original. It is not added to the context.
	/// </summary>
	public async Task<FileResource> CopyFileResource(Guid fileResourceId)
	{
		var fileResource = await GetFileResource(fileResourceId);

		return new()
		{
			Id				= Guid.NewGuid(),

			DralaDexId = _context.DralaDexId,
			Name			= fileResource.Name,

			Content			= fileResource.Content,
			ContentLength	= fileResource.ContentLength,
			ContentType		= fileResource.ContentType,

			FileRepositoryId = null
		};
	}



	[Obsolete("Use 'SaveFileResource'")]
	public async Task<Guid?> SaveFileResourceOnDisk(FileResource file)
	{

		var fileRepository	= (await _context.FileRepositoryDAORepository.GetByTypeAsync(FileRepositoryType.DIR)).Data.FirstOrDefault();


		if (fileRepository != null)
		{

			var configuration = JsonConvert.DeserializeObject<PhysicalPathConfigurationDto>(fileRepository.Configuration)!;

			// The placeholder is swapped for the project data directory before the path is used,
			// so "[ProgramDataDirectory]/files" becomes that directory followed by /files.
			if (configuration.Path.Contains("[ProgramDataDirectory]"))
			{
				configuration.Path = configuration.Path.Replace("[ProgramDataDirectory]", projectDataDirectory);
				
				logger?.LogDebug($"[configuration.Path]: {configuration.Path}");
			}


			if (configuration.Path != null)
			{

				// Try to create directory
				if (!File.Exists(configuration.Path))
				{

					var path = configuration.Path;

					logger?.LogDebug($"[path]: {path}");

					Directory.CreateDirectory(path!);
				}

				
				// Files are named by the resource Id plus the extension of the original name, so
				// report.pdf is stored as the Id followed by .pdf.
				var filePath = System.IO.Path.Combine(configuration.Path!, file.Id.ToString() + System.IO.Path.GetExtension(file.Name));

				logger?.LogDebug($"[filePath]: {filePath}");

				
				// Create and save file
				using (var fileStream = new FileStream(filePath, FileMode.OpenOrCreate))
				{
					await fileStream.WriteAsync(file.Content);
					
					// Returns the repository Id so the caller can link the resource to it. Null is
					// returned when no DIR repository is found.
					return fileRepository.Id;
				}
			}
		}

		return null;
	}

	[Obsolete("Use 'GetFileResource'")]
	public async Task<FileResource?> GetFileResourceFromDisk(FileResource file)
	{

		// Without a repository, or with a Type outside the enum, the entity is returned unchanged.
		if (file.FileRepository == null || !Enum.IsDefined(file.FileRepository.Type))
		{
			return file;
		}


		var configuration = JsonConvert.DeserializeObject<PhysicalPathConfigurationDto>(file.FileRepository.Configuration)!;

		if (configuration.Path.Contains("[ProgramDataDirectory]"))
		{
			configuration.Path = configuration.Path.Replace("[ProgramDataDirectory]", projectDataDirectory);
		}


		var filePath   = System.IO.Path.Combine(configuration.Path, file.Id.ToString() + System.IO.Path.GetExtension(file.Name));

		
		if (File.Exists(filePath))
		{
			var bFile		= await File.ReadAllBytesAsync(filePath);

			file.Content		= bFile;
			file.ContentLength	= bFile.Length;
		}

		return file;
	}


}
