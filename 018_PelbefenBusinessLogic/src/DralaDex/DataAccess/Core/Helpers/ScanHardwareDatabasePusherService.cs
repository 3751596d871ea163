/*
 * Loads hardware scan results that arrive as JSON files in a folder and writes them to the
 * database of the tenant named in each file. DoWork waits for the host's signal, then handles the
 * matching files oldest first, one at a time, through ProcessScanFile. ProcessScanFile maps each
 * hardware section to entities and resolves the agent. It marks local admin accounts as disallowed
 * unless a configured caption and computer mask pair matches them. It stages every row and the
 * agent updates, then commits once and deletes the file only after that commit succeeds.
 */
using Pelbefen.Web.DTO.AgentsInventory.HardwareScans;
using Microsoft.Extensions.Logging;

using Newtonsoft.Json;

using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory.HardwareScans;
using Pelbefen.DataAccess.Entities.Models.AgetnsInventory.HardwareScans;
using Pelbefen.Domain.Entities.AgentsInventory.HardwareScans;
using Pelbefen.Shared;
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Shared.WorkSchedules;
using Pelbefen.Web.DTO.AgentsInventory.HardwareScans.Commands;

using System.Text.RegularExpressions;

namespace DralaDex.DataAccess.Core.Helpers;

/// <summary>
/// Background service pushing hardware scans results from json text files to database.
/// </summary>
public class ScanHardwareDatabasePusherService
{
    private readonly DAOContextFactory _contextFactory;

    /// <summary>
    /// Supplies HardwareScansPath, the folder read on every pass and created there if it does not
    /// exist.
    /// </summary>
    private readonly IScanFilesPathProvider _scanFilesPathProvider;

    private readonly ILogger<ScanHardwareDatabasePusherService> logger;

    /// <summary>
    /// Initializes a new instance of the <see cref="ScanHardwareDatabasePusherService"/> class.
    /// </summary>
    /// <param name="contextFactory"></param>
    /// <param name="scanFilesPathProvider"></param>
    /// <param name="logger"></param>
    public ScanHardwareDatabasePusherService(
        DAOContextFactory contextFactory,
        IScanFilesPathProvider scanFilesPathProvider,
        ILogger<ScanHardwareDatabasePusherService> logger)
    {
        _contextFactory = contextFactory;
        _scanFilesPathProvider = scanFilesPathProvider;
        this.logger = logger;
    }

    /// <summary>
    /// Do work.
    /// </summary>
    /// <param name="cancellationToken"></param>
    /// <param name="host"></param>
    public async Task DoWork(CancellationToken cancellationToken, IHorizonHostedService host)
    {
        logger.LogInformation("ScanHardwareDatabasePusherService service started.");

        // Cancellation is checked only between passes; a pass that has started runs through all
        // its files unless an awaited host call throws.
        while (!cancellationToken.IsCancellationRequested)
        {
            try
            {
                // Each pass starts only after the host's WaitForWork completes, so the loop does
                // not spin while there is nothing to do.
                await host.WaitForWork();

                if (!Directory.Exists(_scanFilesPathProvider.HardwareScansPath))
                {
                    Directory.CreateDirectory(_scanFilesPathProvider.HardwareScansPath);
                }
                DirectoryInfo directoryInfo = new DirectoryInfo(_scanFilesPathProvider.HardwareScansPath);
                // Only files whose names start with "W" are picked up, and the oldest creation
                // time goes first, so earlier scans of an agent are stored before later ones.
                List<FileInfo> files = directoryInfo.GetFiles("W*").OrderBy(x => x.CreationTime).ToList();
                foreach (FileInfo? file in files)
                {
                    try
                    {
                        // Files are processed in sequence, and each call opens and disposes its
                        // own tenant context.
                        await ProcessScanFile(file.FullName);
                    }
                    catch (FormatException)
                    {
                        // FormatException is the only per-file error that deletes the file; any
                        // other exception is logged below and leaves the file for the next pass.
                        logger.LogError("Wrong scan format, removing scan file: " + file.FullName);
                        File.Delete(file.FullName);
                    }
                    catch (Exception exception)
                    {
                        logger.LogError(exception.ToString());
                    }
                }
                // Success is reported even when some files failed, because per-file errors never
                // leave the inner loop.
                await host.ReportWorkStatus(WorkScheduleStatus.Success, null);
            }
            catch (OperationCanceledException)
            {
                // Cancellation ends the method here, so the "stopped" message below is not logged
                // on this path.
                await host.ReportWorkStatus(WorkScheduleStatus.Cancelled, null);
                return;
            }
            catch (Exception exception)
            {
                // Errors outside the per-file handling, such as a failure to create or list the
                // folder, mark the service as crashed, and the rethrow ends the loop.
                logger.LogError(exception, "ScanHardwareDatabasePusherService service crashed!");
                host.SetState(HostedServiceState.Crashed, exception.ToString());

                await host.TryReportWorkStatus(WorkScheduleStatus.Failed, exception.ToString());
                throw;
            }
        }

        // Reached only when the loop condition sees the cancellation request between passes.
        logger.LogInformation("ScanHardwareDatabasePusherService service stopped.");
    }

    /// <summary>
    /// Process scan file.
    /// </summary>
    /// <param name="filePathAndName"></param>
    /// <returns></returns>
    private async Task ProcessScanFile(string filePathAndName)
    {
        // The whole file is read into memory and deserialized with Newtonsoft.Json into the
        // command type that carries the tenant id.
        string json = File.ReadAllText(filePathAndName);
        CreateWindowsHardwareScanCommandWithTenantId? scanObject = JsonConvert.DeserializeObject<CreateWindowsHardwareScanCommandWithTenantId>(json);
        // A file without content or without a tenant cannot be routed to a tenant database. It is
        // deleted so it is not retried on every pass.
        if (scanObject == null || scanObject.TenantId == default)
        {
            logger.LogDebug($"[ScanHardwareDatabasePusherService] TenantId IS NULL [AgentId: {scanObject?.AgentId}]");
            File.Delete(filePathAndName);
            return;
        }
        // Every list starts empty, so a section missing from the JSON adds no rows and the loops
        // below still run safely.
        List<ScanWindowsProcessor>? processors = new List<ScanWindowsProcessor>();
        List<ScanWindowsOperatingSystem>? operatingSystems = new List<ScanWindowsOperatingSystem>();
        List<ScanWindowsPhysicalMemory>? physicalMemories = new List<ScanWindowsPhysicalMemory>();
        List<ScanWindowsBios>? bios = new List<ScanWindowsBios>();
        List<ScanWindowsDiskDrive>? diskDrives = new List<ScanWindowsDiskDrive>();
        List<ScanWindowsMotherboard>? motherboards = new List<ScanWindowsMotherboard>();
        List<ScanWindowsNetworkAdapter>? networkAdapters = new List<ScanWindowsNetworkAdapter>();
        List<ScanWindowsVideoController>? videoControllers = new List<ScanWindowsVideoController>();
        List<ScanWindowsMonitor>? monitors = new List<ScanWindowsMonitor>();
        List<ScanWindowsUserAccount>? userAccounts = new List<ScanWindowsUserAccount>();
        if (scanObject.Processors != null)
        {
            processors = scanObject.Processors.Select(x => ScanWindowsProcessor.FromDto(x)).ToList();
        }
        if (scanObject.OperatingSystem != null)
        {
            operatingSystems = scanObject.OperatingSystem.Select(x => ScanWindowsOperatingSystem.FromDto(x)).ToList();
        }
        if (scanObject.PhysicalMemory != null)
        {
            physicalMemories = scanObject.PhysicalMemory.Select(x => ScanWindowsPhysicalMemory.FromDto(x)).ToList();
        }
        if (scanObject.Bios != null)
        {
            bios = scanObject.Bios.Select(x => ScanWindowsBios.FromDto(x)).ToList();
        }
        if (scanObject.DiskDrives != null)
        {
            diskDrives = scanObject.DiskDrives.Select(x => ScanWindowsDiskDrive.FromDto(x)).ToList();
        }
        if (scanObject.Motherboard != null)
        {
            motherboards = scanObject.Motherboard.Select(x => ScanWindowsMotherboard.FromDto(x)).ToList();
        }
        if (scanObject.NetworkAdapters != null)
        {
            networkAdapters = scanObject.NetworkAdapters.Select(x => ScanWindowsNetworkAdapter.FromDto(x)).ToList();
        }
        if (scanObject.VideoControllers != null)
        {
            videoControllers = scanObject.VideoControllers.Select(x => ScanWindowsVideoController.FromDto(x)).ToList();
        }
        if (scanObject.Monitors != null)
        {
            monitors = scanObject.Monitors.Select(x => ScanWindowsMonitor.FromDto(x)).ToList();
        }
        if (scanObject.UserAccounts != null)
        {
            // Exact duplicate account records are collapsed first, so the same account is not
            // stored twice for one scan.
            List<ScanWindowsUserAccountWmiDto> cleanUserAccounts = RemoveDuplicatesFromUserAccountsCollection(scanObject.UserAccounts);
            userAccounts = cleanUserAccounts.Select(x => ScanWindowsUserAccount.FromDto(x)).ToList();
        }
        // The context is bound to the scan's tenant with EN_US as the language, and the finally
        // block below disposes it on every path.
        DAOContext? context = _contextFactory.CreateContextForHorizon(scanObject.TenantId, LanguageCode.EN_US);
        try
        {
            // An agent id carried in the scan is used as is; only when it is absent is the agent
            // looked up through the scan's AgentId.
            Guid? agentId = scanObject.PelbefenAgentId ?? await context.AgentRepository.GetWindowsAgentIdByITMId(scanObject.AgentId);
            if (!agentId.HasValue)
            {
                logger.LogDebug($"[ScanHardwareDatabasePusherService] {agentId} IS NULL [AgentId: {scanObject.AgentId}]");
                // A scan whose agent cannot be resolved is deleted and not retried, in the same
                // way as a scan without a tenant.
                File.Delete(filePathAndName);
                return;
            }
            // dralaDexId.Value throws InvalidOperationException when the agent has no
            // DralaDex id. In that case the file stays and is retried on the next pass.
            Guid? dralaDexId = await context.AgentRepository.GetDralaDexIdByAgentId(agentId.Value);
            // The scan date is the time of import in UTC, not a time taken from the file.
            ScanHardware? scanHardware = new ScanHardware
            {
                ScanDate = DateTime.UtcNow,
                AgentId = agentId.Value,
                DralaDexId = dralaDexId.Value
            };
            // Each child row is linked through scanHardware.Id, which is read after this AddAsync,
            // so this call must stay ahead of the loops below.
            await context.ScanHardware.AddAsync(scanHardware);
            foreach (ScanWindowsProcessor? processor in processors)
            {
                processor.ScanWindowsId = scanHardware.Id;
                processor.DralaDexId = dralaDexId.Value;
                await context.ScanWindowsProcessorRepository.AddAsync(processor);
            }
            foreach (ScanWindowsOperatingSystem? operatingSystem in operatingSystems)
            {
                operatingSystem.ScanWindowsId = scanHardware.Id;
                operatingSystem.DralaDexId = dralaDexId.Value;
                await context.ScanWindowsOperatingSystemRepository.AddAsync(operatingSystem);
            }
            foreach (ScanWindowsPhysicalMemory? physicalMemory in physicalMemories)
            {
                physicalMemory.ScanWindowsId = scanHardware.Id;
                physicalMemory.DralaDexId = dralaDexId.Value;
                await context.ScanWindowsPhysicalMemoryRepository.AddAsync(physicalMemory);
            }
            foreach (ScanWindowsBios? bio in bios)
            {
                bio.ScanWindowsId = scanHardware.Id;
                bio.DralaDexId = dralaDexId.Value;
                await context.ScanWindowsBiosRepository.AddAsync(bio);
            }
            foreach (ScanWindowsDiskDrive? diskDrive in diskDrives)
            {
                diskDrive.ScanWindowsId = scanHardware.Id;
                diskDrive.DralaDexId = dralaDexId.Value;
                await context.ScanWindowsDiskDriveRepository.AddAsync(diskDrive);
            }
            foreach (ScanWindowsMotherboard? motherboard in motherboards)
            {
                motherboard.ScanWindowsId = scanHardware.Id;
                motherboard.DralaDexId = dralaDexId.Value;
                await context.ScanWindowsMotherboardRepository.AddAsync(motherboard);
            }
            foreach (ScanWindowsNetworkAdapter? networkAdapter in networkAdapters)
            {
                networkAdapter.ScanWindowsId = scanHardware.Id;
                networkAdapter.DralaDexId = dralaDexId.Value;
                await context.ScanWindowsNetworkAdapterRepository.AddAsync(networkAdapter);
            }
            foreach (ScanWindowsVideoController? videoController in videoControllers)
            {
                videoController.ScanWindowsId = scanHardware.Id;
                videoController.DralaDexId = dralaDexId.Value;
                await context.ScanWindowsVideoControllerRepository.AddAsync(videoController);
            }
            foreach (ScanWindowsMonitor? monitor in monitors)
            {
                monitor.ScanWindowsId = scanHardware.Id;
                monitor.DralaDexId = dralaDexId.Value;
                await context.ScanWindowsMonitorRepository.AddAsync(monitor);
            }
            foreach (ScanWindowsUserAccount? userAccount in userAccounts)
            {
                userAccount.ScanWindowsId = scanHardware.Id;
                userAccount.DralaDexId = dralaDexId.Value;
                // Only local administrator accounts are checked against the allow masks; every
                // other account is stored with _Disallowed set to false.
                if (userAccount._LocalAdmin)
                {
                    // Every call reloads the computer name and the mask list, so an agent with
                    // three local admins causes three lookups of each.
                    userAccount._Disallowed = await SpecifyDisallowedUserAccountWithAdministrativePrivileges(agentId.Value, userAccount, context);
                }
                else
                {
                    userAccount._Disallowed = false;
                }
                await context.ScanWindowsUserAccountRepository.AddAsync(userAccount);
            }
            // The agent flag is true when at least one stored account is disallowed; for example,
            // two admins of which only one matches a mask give true. When the scan has no
            // accounts, the flag is left unchanged.
            if (userAccounts?.Count > 0)
            {
                bool disallowed = userAccounts.Any(x => x._Disallowed.HasValue && x._Disallowed.Value);
                await context.AgentRepository.EditDisallowedUserAccountsWithAdministrativePrivilegesWithoutCommit(agentId.Value, disallowed);
            }
            // All edits are staged and then saved by the single CommitAsync below. A failed commit
            // is logged and rethrown, so the file stays on disk and is retried next pass.
            await context.AgentRepository.EditLastScanHardwareDataWithoutCommit(agentId.Value, scanHardware.Id, operatingSystems, processors);
            try
            {
                await context.CommitAsync();
            }
            catch (Exception exception)
            {
                logger.LogError(exception.ToString());
                throw;
            }
            // Deletion comes only after a successful commit, so a crash before this line leaves
            // the file to be imported again on a later pass.
            File.Delete(filePathAndName);
        }
        finally
        {
            context?.Dispose();
        }
    }

    /// <summary>
    /// Specify disallowed user account with administrative privileges.
    /// </summary>
    /// <param name="agentId"></param>
    /// <param name="userAccount"></param>
    /// <param name="context"></param>
    /// <returns></returns>
    private async Task<bool> SpecifyDisallowedUserAccountWithAdministrativePrivileges(Guid agentId, ScanWindowsUserAccount userAccount, DAOContext context)
    {
        // The agent's network name serves two purposes: it replaces the ".\" prefix in the masks,
        // and it is matched against each computer mask.
        string computerName = await context.AgentRepository.GetAgentNetworkName(agentId);
        List<AllowedUserAccountsWithAdministrativePrivilegesMask> maskList = await GetAllowedUserAccountsWithAdministrativePrivilegesMaskList(context, computerName);
        bool allowed = false;
        foreach (AllowedUserAccountsWithAdministrativePrivilegesMask? mask in maskList)
        {
            // A mask pair allows the account only when both the caption and the computer name
            // match in full, and the first pair that matches ends the search.
            if (Regex.Match(userAccount.Caption, @"\A(?:" + mask.AccountCaptionMaskToRegex + @")\z").Success && Regex.Match(computerName, @"\A(?:" + mask.ComputerNameMaskToRegex + @")\z").Success)
            {
                allowed = true;
                break;
            }
        }
        // The result is the inverse of "allowed": true means disallowed, so with an empty mask
        // list every local admin is reported as disallowed.
        if (!allowed)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Get allowed user accounts with administrative privilege mask list.
    /// </summary>
    /// <param name="context"></param>
    /// <param name="computerName"></param>
    /// <returns></returns>
    private async Task<List<AllowedUserAccountsWithAdministrativePrivilegesMask>> GetAllowedUserAccountsWithAdministrativePrivilegesMaskList(DAOContext context, string computerName)
    {
        List<AllowedUserAccountsWithAdministrativePrivilegesMask> result = new List<AllowedUserAccountsWithAdministrativePrivilegesMask>();
        // The configured value is a ";"-separated list of caption:computer pairs, and the second
        // argument is the literal ".\Administrator:*".
        List<string>? masksFromCofig = (await context.Configuration.GetValueByKey(ConfigurationKey.AllowedUserAccountsWithAdministrativePrivilegesMaskList, ".\\Administrator:*")).Split(";").ToList();
        foreach (string? mask in masksFromCofig)
        {
            // Each entry must contain a ":"; an entry without one makes index [1] throw, the scan
            // is not committed, and its file stays for the next pass. Anything after a second ":"
            // is ignored.
            result.Add(new AllowedUserAccountsWithAdministrativePrivilegesMask
            {
                ComputerName = computerName,
                AccountCaptionMask = mask.Split(':')[0],
                ComputerNameMask = mask.Split(':')[1],
            });
        }
        return result;
    }

    /// <summary>
    /// Removes duplicates from user accounts collection.
    /// </summary>
    /// <param name="accounts"></param>
    private List<ScanWindowsUserAccountWmiDto> RemoveDuplicatesFromUserAccountsCollection(List<ScanWindowsUserAccountWmiDto> accounts)
    {
        // Anonymous-type keys compare all sixteen fields by value, and the first record of each
        // group is kept. Two records that differ only in Disabled, for example, are both kept.
        return accounts.GroupBy(p => new
        {
            p.AccountType,
            p.Disabled,
            p.Domain,
            p.FullName,
            p.LocalAccount,
            p.Lockout,
            p.PasswordChangeable,
            p.PasswordExpires,
            p.PasswordRequired,
            p.SID,
            p.SIDType,
            p._LocalAdmin,
            p.Name,
            p.Description,
            p.InstallDate,
            p.Caption
        }).Select(g => g.First()).ToList();
    }

    /// <summary>
    /// Allowed user accounts with administrative privilege mask.
    /// </summary>
    public class AllowedUserAccountsWithAdministrativePrivilegesMask
    {
        /// <summary>
        /// Gets or sets ComputerName.
        /// </summary>
        public string ComputerName { get; set; }

        /// <summary>
        /// Gets or sets AccountCaptionMask.
        /// </summary>
        public string AccountCaptionMask { get; set; }

        /// <summary>
        /// Gets account caption mask to regex.
        /// </summary>
        public string AccountCaptionMaskToRegex => PrepareToRegex(AccountCaptionMask);

        /// <summary>
        /// Gets or sets computer name mask.
        /// </summary>
        public string ComputerNameMask { get; set; }

        /// <summary>
        /// Gets computer name mask to regex.
        /// </summary>
        public string ComputerNameMaskToRegex => PrepareToRegex(ComputerNameMask);

        /// <summary>
        /// Prepares to regex.
        /// </summary>
        /// <param name="value">Value.</param>
        private string PrepareToRegex(string value)
        {
            // Replacing ".\" before anything else turns a local account mask into the full
            // caption. For example, with ComputerName "PC1", ".\Administrator" becomes
            // "PC1\Administrator".
            value = value.Replace(".\\", ComputerName + @"\");
            // Backslashes are escaped before dots. If the order were reversed, the "\" added to
            // each dot would be doubled here, and the dot would become a wildcard after a literal
            // backslash.
            value = value.Replace("\\", @"\\");
            // Dots, including any in the computer name, match only themselves. For example,
            // "PC1\Administrator" ends up as the pattern "PC1\\Administrator", and the mask "*"
            // becomes ".*".
            value = value.Replace(".", @"\.");
            // "*" means any run of characters. Other regex metacharacters such as "?", "+" or "("
            // are passed through unescaped. The caller anchors the pattern, so a mask must match
            // the whole value.
            value = value.Replace("*", ".*");
            return value;
        }
    }
}
