/*
 * Stores file content on local disk, one file per resource, named by the resource Id plus the
 * extension of its Name. The folder comes from the JSON Configuration of a DIR-type file
 * repository record, with the [ProgramDataDirectory] placeholder replaced by the project data
 * directory. CreateAsync and RemoveAsync look up the first DIR repository through DAOContext,
 * while GetAsync and UpdateAsync read the configuration from the resource's loaded FileRepository,
 * so those two need that navigation populated. After a successful write, the bytes are cleared
 * from the object; GetAsync loads them back from disk.
 */
using Microsoft.Extensions.Logging;

using Newtonsoft.Json;

using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Core.FileRepository;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.Core._FileResource
{
    public sealed class DiskFileRepositoryStrategy : IFileRepositoryStrategy
    {
        /// <summary>
        /// May be null; every call in this class goes through ?., so a missing logger only silences
        /// output.
        /// </summary>
        private readonly ILogger _logger;
        private readonly DAOContext _context;
        /// <summary>
        /// Resolved once in the constructor and used by CreateAsync and GetAsync; RemoveAsync and
        /// UpdateAsync compute the same directory again on each call.
        /// </summary>
        private string projectDataDirectory = "";
        public DiskFileRepositoryStrategy(ILogger logger, DAOContext context)
        {
            _logger = logger;
            _context = context;
            this.projectDataDirectory = Shared.Path.ProjectDataDirectory("Web.API");
        }

        /// <summary>
        /// Returns the Id of the DIR repository used, not a new file id, or null on any failure.
        /// </summary>
        public async Task<Guid?> CreateAsync(FileResource fileResource)
        {
            _logger?.LogInformation($"[CREATE] Start for FileResource.Id={fileResource?.Id}, Name={fileResource?.Name}, ContentLength(before)={fileResource?.Content?.Length ?? -1}");

            var selectedFileRepository = await _context.FileRepositoryDAORepository.GetByTypeAsync(FileRepositoryType.DIR);
            // When several DIR repositories exist, only the first one returned is used.
            var fileRepository = selectedFileRepository.Data.FirstOrDefault();
            if (fileRepository == null)
            {
                _logger?.LogError("[CREATE] No FileRepository of type DIR configured in the database");
                return null;
            }

            _logger?.LogDebug("File location - hard drive");

            // Assigned before the configuration is parsed, so later failure paths still leave the
            // resource pointing at this repository.
            fileResource.FileRepositoryId = fileRepository.Id;

            PhysicalPathConfigurationDto configuration;
            try
            {
                configuration = JsonConvert.DeserializeObject<PhysicalPathConfigurationDto>(fileRepository.Configuration);
            }
            catch (Exception exJson)
            {
                _logger?.LogError(exJson, $"[CREATE] Failed to deserialize FileRepository.Configuration, FileRepository.Id={fileRepository.Id}, Configuration='{fileRepository.Configuration}'");
                return null;
            }

            if (configuration == null)
            {
                _logger?.LogError("[CREATE] Configuration is null after deserialization");
                return null;
            }

            // For example, if projectDataDirectory is D:\Data, then "[ProgramDataDirectory]\Files"
            // becomes "D:\Data\Files". A path without the placeholder is used as written.
            if (configuration.Path != null && configuration.Path.Contains("[ProgramDataDirectory]"))
            {
                configuration.Path = configuration.Path.Replace("[ProgramDataDirectory]", projectDataDirectory);
                _logger?.LogDebug("[configuration.Path]: " + configuration.Path);
            }

            if (configuration.Path == null)
            {
                _logger?.LogError("[CREATE] configuration.Path is null after placeholder substitution");
                return null;
            }

            try
            {
                // The configured path itself is created when missing, so Combine below writes
                // into an existing directory.
                if (!System.IO.File.Exists(configuration.Path))
                {
                    // File.Exists is false for a directory, so this branch runs whenever the path
                    // is not an existing file.
                    string path = configuration.Path;
                    _logger?.LogDebug("[path]: " + path);

                    if (!System.IO.Directory.Exists(path))
                    {
                        _logger?.LogInformation("[CREATE] Target directory does not exist, creating: " + path);
                        // CreateDirectory also creates any missing parent folders.
                        System.IO.Directory.CreateDirectory(path);
                    }
                }

                string _path = configuration.Path;
                // With Id 3f2a… and Name "report.pdf", the file becomes "3f2a….pdf" inside the
                // folder, and a Name without an extension gives the bare Id. GetAsync, RemoveAsync
                // and UpdateAsync build the same name, so the file can be found again.
                string filePath = System.IO.Path.Combine(_path, fileResource.Id.ToString() + System.IO.Path.GetExtension(fileResource.Name));

                _logger?.LogDebug("[filePath]: " + filePath);

                // Empty content only produces a warning; the write still goes ahead.
                if (fileResource.Content == null || fileResource.Content.Length == 0)
                {
                    _logger?.LogWarning($"[CREATE] fileResource.Content is null/empty for Id={fileResource.Id} - a 0-byte file will be written!");
                }

                try
                {
                    // Used for diagnostics only. Any failure here, such as a path with no root, is
                    // logged and does not stop the write.
                    var drive = new System.IO.DriveInfo(System.IO.Path.GetPathRoot(filePath));
                    _logger?.LogDebug($"[CREATE] Free disk space ({drive.Name}): {drive.AvailableFreeSpace} bytes");
                }
                catch (Exception exDrive)
                {
                    _logger?.LogWarning(exDrive, "[CREATE] Could not read drive info");
                }

                // Null content counts as zero, so the size check below compares the file against
                // 0.
                int expectedLength = fileResource.Content?.Length ?? 0;
                // FileMode.Create truncates an existing file with the same name, so creating a
                // resource again overwrites its earlier bytes.
                using (var fileStream = new System.IO.FileStream(filePath, System.IO.FileMode.Create, System.IO.FileAccess.Write))
                {
                    await fileStream.WriteAsync(fileResource.Content);
                    await fileStream.FlushAsync();
                }

                if (!System.IO.File.Exists(filePath))
                {
                    _logger?.LogError("[CREATE] CRITICAL: file does not exist on disk after write: " + filePath);
                    return null;
                }

                long actualLength = new System.IO.FileInfo(filePath).Length;
                // A size mismatch is only logged; the method still returns the repository Id.
                if (actualLength != expectedLength)
                {
                    _logger?.LogError($"[CREATE] CRITICAL: written file size ({actualLength}) differs from expected ({expectedLength}). Path={filePath}");
                }
                else
                {
                    _logger?.LogInformation($"[CREATE] File written successfully: {filePath}, size={actualLength}");
                }

                // After the write, the object no longer carries the bytes or their length.
                fileResource.Content = null;
                fileResource.ContentLength = 0;

                var newFileRepositoryId = fileRepository.Id;
                return newFileRepositoryId;
            }
            catch (UnauthorizedAccessException uex)
            {
                _logger?.LogError(uex, "[CREATE] No write permission for directory: " + configuration.Path);
                return null;
            }
            catch (System.IO.IOException ioEx)
            {
                _logger?.LogError(ioEx, $"[CREATE] IO error while writing file (could be disk full, file locked, bad path?): {configuration.Path}, Id={fileResource.Id}");
                return null;
            }
            catch (Exception exception)
            {
                _logger?.LogError(exception, $"[CREATE] Unexpected error while writing file Id={fileResource.Id}");
                return null;
            }
        }

        /// <summary>
        /// If FileRepository is null, or the file is missing or unreadable, the same object is
        /// returned with its Content unchanged. Callers therefore cannot tell success from failure
        /// by the return value alone.
        /// </summary>
        public async Task<FileResource> GetAsync(FileResource fileResource)
        {
            _logger?.LogDebug("[GET] File location - hard drive");
            
            if(fileResource.FileRepository == null) {
                _logger?.LogDebug("[GET] File FileRepository was null");
                return fileResource;
            }

            // Deserialization and placeholder replacement run outside the try block, so exceptions
            // thrown here reach the caller.
            var configuration = JsonConvert.DeserializeObject<PhysicalPathConfigurationDto>(fileResource.FileRepository.Configuration);


            if (configuration.Path.Contains("[ProgramDataDirectory]"))
            {
                configuration.Path = configuration.Path.Replace("[ProgramDataDirectory]", projectDataDirectory);
            }

            _logger?.LogDebug("Configuration path: " + configuration.Path);

            string path = System.IO.Path.Combine(configuration.Path, fileResource.Id.ToString() + System.IO.Path.GetExtension(fileResource.Name));
            _logger?.LogDebug("File path: " + path);

            if (!System.IO.File.Exists(path))
            {
                _logger?.LogWarning($"[GET] File not found on disk despite an existing DB record. Id={fileResource.Id}, Path={path}");
                return fileResource;
            }

            try
            {
                // The whole file is read into memory. A read error is logged, and the object is
                // returned without new content.
                var content = await System.IO.File.ReadAllBytesAsync(path);
                fileResource.Content = content;
                fileResource.ContentLength = content.Length;
                _logger?.LogDebug($"File: {content?.Length ?? -1} {fileResource.ContentType} {fileResource.Name}");
            }
            catch (Exception ex)
            {
                _logger?.LogError(ex, $"[GET] Error reading file Id={fileResource.Id}, Path={path}");
            }

            return fileResource;
        }

        /// <summary>
        /// Returns false for a null resource, a missing DIR repository, an empty configuration, a
        /// null Path or any exception. It returns true when the file is deleted or was already
        /// absent.
        /// </summary>
        public async Task<bool> RemoveAsync(FileResource? fileResource)
        {
            if (fileResource == null)
            {
                _logger?.LogError("fileResource is null");
                return false;
            }

            _logger?.LogDebug("File location - hard drive");

            // The folder comes from the first DIR repository in the database, not from the
            // resource's own FileRepository.
            var selectedFileRepository = await _context.FileRepositoryDAORepository.GetByTypeAsync(FileRepositoryType.DIR);
            var fileRepository = selectedFileRepository?.Data?.FirstOrDefault();

            if (fileRepository == null)
            {
                _logger?.LogError("File repository DIR was not found");
                return false;
            }

            if (string.IsNullOrWhiteSpace(fileRepository.Configuration))
            {
                _logger?.LogError("Configuration is null");
                return false;
            }

            try
            {
                var configuration = JsonConvert.DeserializeObject<PhysicalPathConfigurationDto>(fileRepository.Configuration);

                if (configuration?.Path == null)
                {
                    _logger?.LogError("Configuration.Path is null");
                    return false;
                }

                if (configuration.Path.Contains("[ProgramDataDirectory]"))
                {
                    configuration.Path = configuration.Path.Replace(
                        "[ProgramDataDirectory]",
                        Shared.Path.ProjectDataDirectory("Web.API")
                    );
                }

                // A null Name gives an empty extension, so the file name is the bare Id.
                var extension = System.IO.Path.GetExtension(fileResource.Name ?? string.Empty);
                var fullPath = System.IO.Path.Combine(configuration.Path, fileResource.Id.ToString() + extension);

                if (System.IO.File.Exists(fullPath))
                {
                    System.IO.File.Delete(fullPath);
                    _logger?.LogInformation($"[REMOVE] File deleted: {fullPath}");
                }
                else
                {
                    // A missing file still returns true, so repeated removals all succeed.
                    _logger?.LogWarning($"[REMOVE] File to delete did not exist: {fullPath}");
                }

                return true;
            }
            catch (Exception ex)
            {
                _logger?.LogError(ex, "Failed to remove file");
                return false;
            }
        }

        /// <summary>
        /// Overwrites the resource's file with the new Content. It returns false without writing
        /// when Content is null or empty, or when no DIR repository exists.
        /// </summary>
        public async Task<bool> UpdateAsync(FileResource fileResource)
        {
            _logger?.LogInformation($"[UPDATE] Start for Id={fileResource?.Id}, ContentLength(before)={fileResource?.Content?.Length ?? -1}");

            var fileRepository = (await _context.FileRepositoryDAORepository.GetByTypeAsync(FileRepositoryType.DIR)).Data.FirstOrDefault();

            if (fileRepository == null)
            {
                _logger?.LogError("File repository DIR was not found");
                return false;
            }

            if (fileResource.Content == null || !fileResource.Content.Any())
            {
                _logger?.LogWarning($"[UPDATE] File resource content was empty - skip. Id={fileResource.Id}");
                return false;
            }

            try
            {
                // Reads the configuration from the resource's loaded FileRepository, so that
                // navigation must be populated; if it is null, the exception is caught below and
                // the method returns false.
                var configuration = JsonConvert.DeserializeObject<PhysicalPathConfigurationDto>(fileResource.FileRepository.Configuration);

                if (configuration.Path.Contains("[ProgramDataDirectory]"))
                {
                    configuration.Path = configuration.Path.Replace("[ProgramDataDirectory]", Shared.Path.ProjectDataDirectory("Web.API"));
                }

                //Create the target directory if it does not exist (maybe the fileRepository wasn't properly set up)
                if (!System.IO.Directory.Exists(configuration.Path))
                {
                    _logger?.LogWarning("[UPDATE] Target directory does not exist, creating: " + configuration.Path);
                    System.IO.Directory.CreateDirectory(configuration.Path);
                }

                string path = System.IO.Path.Combine(
                    configuration.Path,
                    fileResource.Id.ToString() + System.IO.Path.GetExtension(fileResource.Name)
                );

                _logger?.LogDebug("[UPDATE] Path: " + path);

                // WriteAllBytes creates the file or replaces an existing one, and it runs
                // synchronously.
                System.IO.File.WriteAllBytes(path, fileResource.Content);

                //Verification that the file actually exists on the disk
                if (!System.IO.File.Exists(path))
                {
                    _logger?.LogError("[UPDATE] CRITICAL: file does not exist after write: " + path);
                    return false;
                }

                // The written size is logged next to the expected size but not compared, so a
                // mismatch still returns true.
                var writtenSize = new System.IO.FileInfo(path).Length;
                _logger?.LogInformation($"[UPDATE] File written: {path}, size={writtenSize} (expected {fileResource.Content.Length})");

                // As in CreateAsync, the bytes are cleared only after a successful write.
                fileResource.Content = null;
                fileResource.ContentLength = 0;

                return true;
            }
            catch (Exception ex)
            {
                _logger?.LogError(ex, $"[UPDATE] Error writing file Id={fileResource.Id}");
                return false;
            }
        }
    }
}
