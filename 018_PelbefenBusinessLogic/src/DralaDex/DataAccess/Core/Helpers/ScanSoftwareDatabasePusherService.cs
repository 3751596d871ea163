/*
 * Turns agent software-scan files in a watched folder into tenant database rows. DoWork waits for
 * the host to signal work, then lists the folder oldest first and sends each file to the Windows
 * or mobile path based on its first letter. Each path deserializes the JSON, opens a context for
 * the file's tenant, adds a scan record with its entries, commits, and deletes the file. A file is
 * deleted only after it has been handled or rejected, so a file whose processing throws stays on
 * disk and is tried again on the next pass. The Windows path fills the lookup dictionaries through
 * SetupUniqueDictionaries before it reads them.
 */
using Path = System.IO.Path;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.AgentsInventory.Commands;
using Microsoft.AspNetCore.DataProtection;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Domain.Entities.AgentsInventory.Mobile;
using Pelbefen.Domain.Entities.AgentsInventory.SoftwareScan;
using Pelbefen.Shared;
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Shared.WorkSchedules;
using Pelbefen.Web.DTO.AgentsInventory.SoftwareScan;
using Pelbefen.Web.DTO.AgentsInventory.SoftwareScan.Commands;
using System.Threading.Tasks;
using Pelbefen.Web.DTO.AgentsInventory;
using System;

namespace DralaDex.DataAccess.Core.Helpers
{
	/// <summary>
	/// Indexes software scans from agents to database
	/// </summary>
    public class ScanSoftwareDatabasePusherService
	{
		private readonly DAOContextFactory contextFactory;
		private readonly IScanFilesPathProvider scanFilesPathProvider;
		private readonly ILogger<ScanSoftwareDatabasePusherService> logger;
		private readonly IDataProtectionProvider dataProtectionProvider;
		private readonly IServiceProvider serviceProvider;
		/// <summary>
		/// Name-keyed cache of unique ARP records. It is rebuilt for each Windows file, and new
		/// names are added while that file is processed, so repeated names in one scan share a
		/// single UniqueArp.
		/// </summary>
		private Dictionary<string, UniqueArp> _uniqueArpNameDict;
		private Dictionary<string, UniqueFile> _uniqeFileHashDict;
		private Dictionary<string, UniquePath> _uniqePathDict;

		public ScanSoftwareDatabasePusherService(DAOContextFactory contextFactory, IServiceProvider serviceProvider)
		{
			this.contextFactory = contextFactory;
			// Dependencies are resolved with GetService, which returns null for an unregistered
			// service instead of throwing.
			this.scanFilesPathProvider = serviceProvider.GetService<IScanFilesPathProvider>();
			this.logger = serviceProvider.GetService<ILogger<ScanSoftwareDatabasePusherService>>();
			this.dataProtectionProvider = serviceProvider.GetService<IDataProtectionProvider>();
			this.serviceProvider = serviceProvider;
		}

		/// <summary>
		/// Runs one pass per host signal until the token is cancelled. OperationCanceledException
		/// reports Cancelled and ends the method. Any other exception marks the host Crashed,
		/// reports Failed and is rethrown, which also ends the loop.
		/// </summary>
		public async Task DoWork(CancellationToken cancellationToken, IHorizonHostedService host)
		{
			logger.LogInformation($"ScanSoftwareDatabasePusherService service started.");

			while (!cancellationToken.IsCancellationRequested)
			{
				try
				{
					await host.WaitForWork();

					if (!Directory.Exists(scanFilesPathProvider.SoftwareScansPath))
					{
						// The folder is created first so that GetFiles does not throw on a fresh
						// install.
						Directory.CreateDirectory(scanFilesPathProvider.SoftwareScansPath);		
					}

					DirectoryInfo scansFolderInfo = new DirectoryInfo(scanFilesPathProvider.SoftwareScansPath);
					// Oldest files are processed first. Each Windows scan overwrites the agent's
					// last-scan id, so the newest scan ends up as the current one.
					var FilesInfo = scansFolderInfo.GetFiles().OrderBy(x => x.CreationTime).ToList();

					foreach (var f in FilesInfo)
					{
						// A failure here is logged and the pass moves on to the next file. The
						// failing file is not deleted and is picked up again next pass.
						try
						{ 
							var filePathAndName = f.FullName;
							var fileName = Path.GetFileName(filePathAndName);

							//Windows scan file
							if (fileName.StartsWith("W"))
							{
								await ProcessWindowsScanFile(filePathAndName);
								continue;
							}

							//Mobile scan file
							if (fileName.StartsWith("M"))
							{
								await ProcessMobileScanFile(filePathAndName);							
							}
						}
						catch (Exception ex)
						{
							logger.LogError(ex.ToString());
						}
					}

					// Success is reported even when single files failed, because those errors were
					// caught inside the loop.
					await host.ReportWorkStatus(WorkScheduleStatus.Success);
				}
				catch (OperationCanceledException ex)
				{
					await host.ReportWorkStatus(WorkScheduleStatus.Cancelled);
					return;
				}
				catch (Exception ex)
				{
					logger.LogError(ex, $"ScanSoftwareDatabasePusherService service crashed!");
					host.SetState(HostedServiceState.Crashed, ex.ToString());
					await host.TryReportWorkStatus(WorkScheduleStatus.Failed, ex.ToString());
					throw;
				}
			}

			logger.LogInformation($"ScanSoftwareDatabasePusherService service stopped.");
		}

		private async Task ProcessWindowsScanFile(string filePathAndName)
		{
			string scanFileText = File.ReadAllText(filePathAndName);

			// Newtonsoft returns null for empty text, and that case is handled next by deleting
			// the file.
			CreateWindowsSoftwareScanCommandWithTenantId scanObject = JsonConvert.DeserializeObject<CreateWindowsSoftwareScanCommandWithTenantId>(scanFileText);

			if (scanObject == null)
			{
				File.Delete(filePathAndName);
				logger.LogDebug($"Empty file {filePathAndName} has been removed!");
				return;
			}

			if (scanObject.Tenant_id == default)
			{
				logger.LogDebug($"[ScanSoftwareDatabasePusherService] TenantId IS NULL [AgentId: {scanObject.Agent_id}]");

				File.Delete(filePathAndName);
				return;
			}

			using (DAOContext context = contextFactory.CreateContextForHorizon(scanObject.Tenant_id))
			{
				await SetupUniqueDictionaries(context);

				// The scan date comes from the file's UTC creation time, not from the time it is
				// processed.
				DateTime scanDate = System.IO.File.GetCreationTimeUtc(filePathAndName);
				// A PelbefenAgentId supplied in the file takes priority. Only when it is null is
				// the agent looked up by Agent_id.
				var agentId = scanObject.PelbefenAgentId ?? await context.AgentRepository.GetWindowsAgentIdByITMId(scanObject.Agent_id);

				if (agentId == null)
				{
					logger.LogDebug($"[ScanSoftwareDatabasePusherService] {agentId} IS NULL [AgentId: {scanObject.Agent_id}]");

					File.Delete(filePathAndName);
					return;
				}

				var dralaDexId = await context.AgentRepository.GetDralaDexIdByAgentId(agentId.Value);
				ScanSoftware scanSoftware = new ScanSoftware()
				{
					ScanDate = scanDate,
					AgentId = agentId.Value
				};
				// If no DralaDex id is found, .Value throws InvalidOperationException. DoWork
				// catches it and the file is kept.
				scanSoftware.DralaDexId = dralaDexId.Value;

				await context.ScanSoftware.AddAsync(scanSoftware);

				foreach (ScanArpPutDataDto arp in scanObject.ARP)
				{
					ScanArp scan = new ScanArp()
					{
						Id = Guid.NewGuid(),
						DralaDexId = dralaDexId.Value,
						ScanSoftwareId = scanSoftware.Id,
						InstallationDate = arp.InstallationDate,
						Version = arp.Version,
						UserProfile = arp.UserProfile,
					};


					// Example: two ARP entries named "X" in one scan. The first creates a
					// UniqueArp and caches it, and the second finds it in the dictionary and
					// reuses its Id.
					if (_uniqueArpNameDict.ContainsKey(arp.Name) == false)
					{
						UniqueArp uniqueArp = new UniqueArp()
						{
							Id = Guid.NewGuid(),
							DralaDexId = dralaDexId.Value,
							ARPName = arp.Name,
						};
						await context.UniqueArpRepository.AddAsync(uniqueArp);
						_uniqueArpNameDict.Add(arp.Name, uniqueArp);
					}

					if (_uniqueArpNameDict.ContainsKey(arp.Name) == true)
					{
						scan.UniqueARPId = _uniqueArpNameDict.GetValueOrDefault(arp.Name).Id;
					}

					logger.LogInformation($"Added Arp scan id: {scan.Id}");
					await context.ScanARP.AddAsync(scan);

				}

				// The agent update is not committed here. It is saved by the same CommitAsync as
				// the scan and ARP rows.
				await context.AgentRepository.EditLastScanSoftwareIdWithoutCommit(agentId.Value, scanSoftware.Id);

				// A failed commit is logged and rethrown, so the file stays on disk and is
				// retried next pass.
				try
				{
					await context.CommitAsync();				
				}
				catch (Exception ex)
				{
					logger.LogError(ex.ToString());				
					throw;
				}

				// Deleted only after a successful commit.
				File.Delete(filePathAndName);
			}
		}


		private async Task ProcessMobileScanFile(string filePathAndName)
		{

			string fileName = Path.GetFileName(filePathAndName);
			// The temporary sibling file has the same name prefixed with "_". It is removed
			// together with the scan file.
			string tmpFilePathAndName = filePathAndName.Replace(fileName, "_" + fileName);

			string scanFileText = File.ReadAllText(filePathAndName);

			// Empty text is checked here, before deserializing, unlike the Windows path.
			if (string.IsNullOrEmpty(scanFileText))
			{
				File.Delete(filePathAndName);
				if (File.Exists(tmpFilePathAndName))
				{
					File.Delete(tmpFilePathAndName);
				}
				logger.LogDebug($"Empty file {filePathAndName} has been removed!");
				return;
			}

			MobileAgentSoftwareScanCommandWithTenantId scanObject = JsonConvert.DeserializeObject<MobileAgentSoftwareScanCommandWithTenantId>(scanFileText);

			if (scanObject.TenantId == default)
			{
				logger.LogDebug($"[ScanSoftwareDatabasePusherService] TenantId IS NULL [AgentId: {scanObject.AgentId}]");

				File.Delete(filePathAndName);
				// Only the scan file is removed on this path. The "_" sibling is left in place.
				return;
			}

			using (DAOContext context = contextFactory.CreateContextForHorizon(scanObject.TenantId))
			{
				await AddSoftwareScan(context, scanObject);
			}

			// Runs even when AddSoftwareScan returned early because the agent was missing, so such
			// a scan is dropped.
			File.Delete(filePathAndName);

			if (File.Exists(tmpFilePathAndName))
			{
				File.Delete(tmpFilePathAndName);
			}
		}


		private async Task AddSoftwareScan(DAOContext context, MobileAgentSoftwareScanCommand scan)
		{
			// An unknown agent writes nothing and returns normally.
			if ((await context.AgentRepository.GetAsync(scan.AgentId)).Data.FirstOrDefault() == null)
			{
				logger.LogDebug($"[ScanSoftwareDatabasePusherService] Agent IS NULL [AgentId: {scan.AgentId}]");
				return;
			}

			ScanSoftware s = new ScanSoftware();
			s.AgentId = scan.AgentId;
			// Mobile scans are dated with the processing time in UTC.
			s.ScanDate = DateTime.UtcNow;
			await context.ScanSoftware.AddAsync(s);

			// Every unique mobile app is loaded once for the scan. Matching is done in memory on
			// Name, PackageName and IsSystem.
			var uniqueAppList = (await context.UniqueMobileDeviceAppRepository.GetAllAsync()).Data;

			foreach (MobileDeviceAppInventoryDto appData in scan.Applications)
			{
				ScanMobileDeviceApp app = new ScanMobileDeviceApp()
				{
					ScanSoftwareId = s.Id,
					Version = appData.Version,
					IsEnabled = appData.IsEnabled
				};

				var uniqueApp = uniqueAppList.Where(x => x.Name == appData.Name &&
					x.PackageName == appData.PackageName &&
					x.IsSystem == appData.IsSystem).FirstOrDefault();

				bool uniqueAppExists = uniqueApp != null;

				if (!uniqueAppExists)
				{
					uniqueApp = new UniqueMobileDeviceApp();
				}

				// These three fields are also the match keys, so for an existing record they do
				// not change. In practice only the icon can change.
				uniqueApp.Name = appData.Name;
				uniqueApp.PackageName = appData.PackageName;
				uniqueApp.IsSystem = appData.IsSystem;
				// Short-circuiting skips the database call when no icon id is given or when it is
				// the default Guid. If the icon is not set, an existing record keeps its current
				// IconId.
				bool iconExists = (appData.IconFileId.HasValue && appData.IconFileId.GetValueOrDefault() != default) && await context.FileResourceRepository.Exists(appData.IconFileId.Value);

				if (iconExists)
				{
					uniqueApp.IconId = appData.IconFileId;
				}

				if (!uniqueAppExists)
				{
					await context.UniqueMobileDeviceAppRepository.AddAsync(uniqueApp);
				}
				else
				{
					await context.UniqueMobileDeviceAppRepository.EditAsync(uniqueApp);
				}

				app.UniqueMobileDeviceAppId = uniqueApp.Id;

				await context.ScanMobileDeviceAppRepository.AddAsync(app);
			}

			// The first commit saves the scan and its apps. The agent is then reloaded and its
			// LastScanSoftwareId is saved in a second commit.
			await context.CommitAsync();

			//update agent last scan id 
			var agent = (await context.AgentRepository.GetAsync(scan.AgentId)).Data.FirstOrDefault();
			agent.LastScanSoftwareId = s.Id;
			await context.AgentRepository.EditAsync(agent);
			await context.CommitAsync();

			//remove older versions of agent scans
			await context.AgentRepository.RemoveOldAgentScanSoftwareHistory(scan.AgentId);
		}

		/// <summary>
		/// Reloads all three unique tables each time it is called. For ARP, DistinctBy keeps the
		/// first record for a duplicate name. For files and paths, ToDictionary throws
		/// ArgumentException on a duplicate key.
		/// </summary>
		public async Task SetupUniqueDictionaries(DAOContext context)
		{
			try
			{
				var uniqueArp = (await context.UniqueArpRepository.GetAllAsync()).Data;
				_uniqueArpNameDict = uniqueArp.DistinctBy(x => x.ARPName).ToDictionary(x => x.ARPName, x => x);
				var uniqueFile = (await context.UniqueFileRepository.GetAllAsync()).Data;
				_uniqeFileHashDict = uniqueFile.ToDictionary(x => x.Hash, x => x);
				var uniquePath = (await context.UniquePathDAORepository.GetAllAsync()).Data;
				// On error the exception is rethrown, so no file is processed with stale or
				// missing caches.
				_uniqePathDict = uniquePath.ToDictionary(x => x.Path, x => x);
			}
			catch (Exception ex)
			{
				logger.LogError("Error while creating dictionary of unique records: " + ex.Message);
				throw;
			}
		}
	}
}
