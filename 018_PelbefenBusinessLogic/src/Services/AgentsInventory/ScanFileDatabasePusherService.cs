/*
 * Moves queued scan files into the database, one file at a time. Each time the host signals work,
 * DoWork lists the scan folder and hands each file to ProcessScanFile. That method parses the
 * JSON, opens a context for the file's tenant, and reloads the two lookup dictionaries from the
 * database. It then writes the scan, its detail rows and any new unique path or file rows through
 * SaveToDatabase. The file is deleted only after the save, or when it cannot be parsed or has no
 * tenant.
 */
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Domain.Entities.AgentsInventory.SoftwareScan;
using Pelbefen.Shared;
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Shared.WorkSchedules;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.Commands;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;



namespace Pelbefen.BusinessLogic.Services.AgentsInventory;




public class ScanFileDatabasePusherService
{
    private readonly DAOContextFactory _contextFactory;
    private readonly IScanFilesPathProvider _scanFilesPathProvider;
    private readonly ILogger<ScanFileDatabasePusherService> logger;
    /// <summary>
    /// Maps each stored path string to its UniquePath id. It is rebuilt for every file, and
    /// AddUniquePath adds to it as rows are created.
    /// </summary>
    private Dictionary<string, Guid> uniquePaths;
    /// <summary>
    /// Maps each name-and-size hash from GenerateUniqueFileMD5Hash to its UniqueFile id. It is
    /// rebuilt for every file, and AddUniqueFile adds to it.
    /// </summary>
    private Dictionary<string, Guid> uniqueFiles;
    public ScanFileDatabasePusherService(DAOContextFactory contextFactory, 
                                         IScanFilesPathProvider scanFilesPathProvider, 
                                         ILogger<ScanFileDatabasePusherService> logger)
    {
        _contextFactory = contextFactory;
        _scanFilesPathProvider = scanFilesPathProvider;
        this.logger = logger;
    }

    /// <summary>
    /// Runs one pass per host signal until the token is cancelled. A cancellation reports Cancelled
    /// and ends the method, and a completed pass reports Success.
    /// </summary>
    public async Task DoWork(CancellationToken cancellationToken, IHorizonHostedService host)
    {
        logger.LogInformation("ScanFileDatabasePusherService service started");
        while (!cancellationToken.IsCancellationRequested)
        {
            try
            {
                await host.WaitForWork();

                // Creates the folder on first use so that GetFiles below has a directory to list.
                if (!Directory.Exists(_scanFilesPathProvider.FileScansPath))
                {
                    Directory.CreateDirectory(_scanFilesPathProvider.FileScansPath);
                }

                DirectoryInfo d = new DirectoryInfo(_scanFilesPathProvider.FileScansPath);
                // Only names starting with "M" are taken, and they are handled oldest first by
                // creation time.
                List<FileInfo> Files = d.GetFiles("M*").OrderBy(x => x.CreationTime).ToList();

                foreach (var file in Files)
                {
                    await ProcessScanFile(file.FullName);
                }
                await host.ReportWorkStatus(WorkScheduleStatus.Success);
            }
            catch (OperationCanceledException)
            {
                await host.ReportWorkStatus(WorkScheduleStatus.Cancelled);
                return;
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "ScanFileDatabasePusherService service crashed");
                // Any failure other than cancellation disables this service for good and rethrows,
                // so one file that fails while being stored stops all later processing.
                host.SetState(HostedServiceState.NotRunning, ex.ToString());
                await host.TryReportWorkStatus(WorkScheduleStatus.Failed, ex.ToString());
                throw;
            }
        }

        logger.LogInformation("ScanFileDatabasePusherService service stopped");
    }

    /// <summary>
    /// Read errors from File.ReadAllText are not caught here, so they reach the general catch in
    /// DoWork.
    /// </summary>
    private async Task ProcessScanFile(string filePathAndName)
    {
        //Read and parse scan file
        string fileInText = File.ReadAllText(filePathAndName);
        MobileDeviceFileScanCommandWithTenantId scanObject;
        try
        {
            scanObject = JsonConvert.DeserializeObject<MobileDeviceFileScanCommandWithTenantId>(fileInText);
        }
        catch (JsonException ex)
        {
            logger.LogWarning(ex, $"[ScanFileDatabasePusherService] Scan file could not be parsed [File: {filePathAndName}]");
            scanObject = null;
        }
        // A file with no readable scan can never be stored, so it is deleted rather than
        // retried on every pass.
        if (scanObject == null)
        {
            logger.LogWarning($"[ScanFileDatabasePusherService] Scan file is empty or unreadable [File: {filePathAndName}]");
            File.Delete(filePathAndName);
            return;
        }
        // TenantId chooses the database context, so a scan whose TenantId holds the default value
        // is deleted rather than stored.
        if (scanObject.TenantId == default)
        {
            logger.LogDebug($"[ScanFileDatabasePusherService] TenantId IS NULL [AgentId: {scanObject.AgentId}]");
            File.Delete(filePathAndName);
            return;
        }

        using (DAOContext horizonContext = _contextFactory.CreateContextForHorizon(scanObject.TenantId, LanguageCode.EN_US))
        {
            // When the agent is not in this tenant, the method returns before the delete, so the
            // file stays in the folder and is read again on the next pass.
            if (!await horizonContext.AgentRepository.Exists(scanObject.AgentId))
                return;

            // The dictionaries are reloaded before each save, so they hold the rows this tenant's
            // context returns at this point.
            await UpdateUniquePathsAndFiles(horizonContext);
            await SaveToDatabase(scanObject, horizonContext);
            File.Delete(filePathAndName);
        }


    }

    private async Task UpdateUniquePathsAndFiles(DAOContext context)
    {
        var result = await context.UniquePathDAORepository.GetAllAsync();
        uniquePaths = result.Data.ToDictionary(x => x.Path, x => x.Id);

        var result2 = await context.UniqueFileRepository.GetAllAsync();
        uniqueFiles = result2.Data.ToDictionary(x => x.Hash, x => x.Id);
    }

    /// <summary>
    /// Adds the scan header and one detail row per file, then commits. Only after that does it
    /// point the agent's LastScanFileId at the new scan and commit a second time.
    /// </summary>
    private async Task SaveToDatabase(MobileDeviceFileScanCommand scan, DAOContext context)
    {
        var scanFileId = await AddScanFile(scan, context);

        foreach (var fileToAdd in scan.Files)
        {
            await AddScanFileDetail(scanFileId, fileToAdd, context);
        }

        await context.CommitAsync();

        // The agent was confirmed by Exists in ProcessScanFile before this method was called.
        Agent agent = (await context.AgentRepository.GetAsync(scan.AgentId)).Data.FirstOrDefault();
        agent.LastScanFileId = scanFileId;
        await context.AgentRepository.EditAsync(agent);
        await context.CommitAsync();
    }

    private async Task<Guid> AddScanFile(MobileDeviceFileScanCommand scan, DAOContext context)
    {
        var scanFile = new ScanFile()
        {
            AgentId = scan.AgentId,
            ScanDate = scan.ScanDate,
            DralaDexId = context.DralaDexId
        };

        await context.ScanFileRepository.AddAsync(scanFile);
        // Returns the Id the entity holds after AddAsync, and the detail rows use it as their
        // foreign key before any commit.
        return scanFile.Id;
    }
    /// <summary>
    /// Each detail links to a shared path row and a shared file row. It reuses an existing id when
    /// the dictionary has the key, and otherwise creates the row.
    /// </summary>
    private async Task<Guid> AddScanFileDetail(Guid scanFileId, MobileDeviceFileInventoryDto fileToAdd, DAOContext context)
    {
        var scanFileDetail = new ScanFileDetail()
        {
            ScanFileId = scanFileId,
            DralaDexId = context.DralaDexId,
        };

        if (uniquePaths.ContainsKey(fileToAdd.Path))
        {
            scanFileDetail.UniquePathId = uniquePaths[fileToAdd.Path];
        }
        else
        {
            Guid id = await AddUniquePath(fileToAdd.Path, context);
            scanFileDetail.UniquePathId = id;
        }
        // Files with the same name and size share one UniqueFile row, whatever path they came
        // from.
        string fileHash = GenerateUniqueFileMD5Hash(fileToAdd);
        if (uniqueFiles.ContainsKey(fileHash))
        {
            scanFileDetail.UniqueFileId = uniqueFiles[fileHash];
        }
        else
        {
            Guid id = await AddUniqueFile(fileToAdd, fileHash, context);
            scanFileDetail.UniqueFileId = id;
        }

        await context.ScanFileDetailRepository.AddAsync(scanFileDetail);
        return scanFileDetail.Id;
    }
    private async Task<Guid> AddUniquePath(string path, DAOContext context)
    {
        UniquePath uniquePath = new UniquePath()
        {
            Path = path,
            DralaDexId = context.DralaDexId,
        };

        // Adding to the dictionary here means that a path repeated later in the same scan reuses
        // this id instead of inserting a second row.
        uniquePaths.Add(uniquePath.Path, uniquePath.Id);
        await context.UniquePathDAORepository.AddAsync(uniquePath);
        return uniquePath.Id;
    }

    private async Task<Guid> AddUniqueFile(MobileDeviceFileInventoryDto fileToAdd, string fileHash, DAOContext context)
    {
        UniqueFile uniqueFile = new UniqueFile()
        {
            FileName = fileToAdd.FileName,
            FileExtension = System.IO.Path.GetExtension(fileToAdd.FileName),
            Size = fileToAdd.Size,
            DralaDexId = context.DralaDexId,
            Hash = fileHash
        };

        uniqueFiles.Add(fileHash, uniqueFile.Id);
        await context.UniqueFileRepository.AddAsync(uniqueFile);
        return uniqueFile.Id;
    }

    /// <summary>
    /// Joins the name and size with no separator before hashing. For example, "report.pdf" with
    /// size 2048 becomes "report.pdf2048", and its MD5 is the key.
    /// </summary>
    private string GenerateUniqueFileMD5Hash(MobileDeviceFileInventoryDto file)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(file.FileName);
        sb.Append(file.Size);

        return Cryptography.CreateMD5(sb.ToString());
    }
}
