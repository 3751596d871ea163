using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.AgentsInventory;
using System.Dynamic;
using System.Net.Mail;
using System.Runtime.InteropServices.JavaScript;

namespace Pelbefen.DataAccess.Core.Repositories;
public partial class AgentDAORepository : CRUDDAORepository<Agent, AgentEF>
{
	/// <summary>
	/// Gets the agent with the specified <paramref name="id"/> as <see cref="AgentGridInlineDto" />.
	/// </summary>
	/// <param name="id">Unique id of the agent to get.</param>
	/// <exception cref="ArgumentException">if an <paramref name="id" /> is <see cref="Guid.Empty" />.</exception>
	/// <returns>The <see cref="DataAccessResult{TData}"/> containing <see cref="AgentGridInlineDto"/>.</returns>
	public async Task<DataAccessResult<AgentGridInlineDto>> GetForAgentGridInlineAsync(Guid id)
	{
		// Read-only fetch that loads Principal but no other navigation properties.
		return await this.GetAsync<AgentGridInlineDto>(id, x => x.Include(p => p.Principal), ResultMod.ReadOnly, NavigationPropertyType.None);
	}

	/// <summary>
	/// Marks all running agents as offline.
	/// </summary>
	/// <returns>
	/// A task that represents the asynchronous operation. The task result is a <see cref="int" /> with the number of marked assets as offline.
	/// </returns>
	public async Task<int> MarkAllRunningAgentsAsOfflineAsync()
	{
		// This is a single bulk UPDATE in the database; only agents that are Online change, so
		// UnderMaintenance agents keep their status.
		var result = await this.GetEntityRepository()
			.Where(x => x.Status == AgentStatus.Online)
			.ExecuteUpdateAsync(x => x.SetProperty(p => p.Status, AgentStatus.Offline));

		// This bulk change is not tied to one agent, so the audit entry uses Guid.Empty as the
		// entity id and records one entry however many rows changed, including zero.
		var logEntry = AuditLogEntry.Create(AuditActionType.BootUpdate, nameof(Agent), Guid.Empty, [KeyValuePair.Create(nameof(Models.AgentsInventory.AgentEF.Status), AgentStatus.Offline.ToString())], null);
		await this.AuditLog(logEntry);

		return result;
	}

	/// <summary>
	/// Marks the agent as offline.
	/// </summary>
	/// <returns>
	/// A task that represents the asynchronous operation. The task result is a <see cref="int" /> with the number of marked assets as offline.
	/// </returns>
	public async Task<int> MarkAgentAsOfflineAsync(Guid agentId)
	{
		var result = await this.GetEntityRepository()
				.Where(x => x.Id == agentId)
				.ExecuteUpdateAsync(x => x.SetProperty(p => p.Status, AgentStatus.Offline));
		// An audit entry is written even when no agent has this id and the returned count is 0.
		var logEntry = AuditLogEntry.Create(AuditActionType.BootUpdate, nameof(Agent), agentId, [KeyValuePair.Create(nameof(Models.AgentsInventory.AgentEF.Status), AgentStatus.Offline.ToString())], null);
		await this.AuditLog(logEntry);
		return result;
	}

	/// <summary>
	/// Marks the agent as online.
	/// </summary>
	/// <returns>
	/// A task that represents the asynchronous operation. The task result is a <see cref="int" /> with the number of marked assets as online.
	/// </returns>
	public async Task<int> MarkAgentAsOnlineAsync(Guid agentId, Guid personId)
	{
		// Going online resets RegistrationDate and RegistrationPersonID, while the maintenance
		// methods write the separate LastRegistration columns. DateTime.Now is local server time.
		var result = await this.GetEntityRepository()
			.Where(x => x.Id == agentId)
			.ExecuteUpdateAsync(x => x.SetProperty(p => p.Status, AgentStatus.Online)
									  .SetProperty(p => p.RegistrationDate, DateTime.Now)
									  .SetProperty(p => p.RegistrationPersonID, personId));
		var logEntry = AuditLogEntry.Create(AuditActionType.BootUpdate, nameof(Agent), agentId, [KeyValuePair.Create(nameof(Models.AgentsInventory.AgentEF.Status), AgentStatus.Online.ToString())], null);
		await this.AuditLog(logEntry);
		return result;
	}

	/// <summary>
	/// Marks the agent as under maintenance.
	/// </summary>
	/// <returns>
	/// A task that represents the asynchronous operation. The task result is a <see cref="int" /> with the number of marked assets as under maintenance.
	/// </returns>
	public async Task<int> MarkAgentAsUnderMaintenanceAsync(Guid agentId, Guid personId)
	{
		var result = await this.GetEntityRepository()
			.Where(x => x.Id == agentId)
			.ExecuteUpdateAsync(x => x.SetProperty(p => p.Status, AgentStatus.UnderMaintenance)
									  .SetProperty(p => p.LastRegistrationDate, DateTime.Now)
									  .SetProperty(p => p.LastRegistrationPersonID, personId));
		var logEntry = AuditLogEntry.Create(AuditActionType.BootUpdate, nameof(Agent), agentId, [KeyValuePair.Create(nameof(Models.AgentsInventory.AgentEF.Status), AgentStatus.UnderMaintenance.ToString())], null);
		await this.AuditLog(logEntry);
		return result;
	}

	/// <summary>
	/// Marks the agent as maintenance finished.
	/// </summary>
	/// <returns>
	/// A task that represents the asynchronous operation. The task result is a <see cref="int" /> with the number of marked assets as online.
	/// </returns>
	public async Task<int> MarkAgentAsMaintenanceFinishedAsync(Guid agentId, Guid? identityId = null)
	{
		// Finishing maintenance sets the status back to Online without touching RegistrationDate.
		// When identityId is omitted, LastRegistrationPersonID is written as null rather than
		// being left unchanged.
		var result = await this.GetEntityRepository()
			.Where(x => x.Id == agentId)
			.ExecuteUpdateAsync(x => x.SetProperty(p => p.Status, AgentStatus.Online)
									  .SetProperty(p => p.LastRegistrationDate, DateTime.Now)
									  .SetProperty(p => p.LastRegistrationPersonID, identityId));
		var logEntry = AuditLogEntry.Create(AuditActionType.BootUpdate, nameof(Agent), agentId, [KeyValuePair.Create(nameof(Models.AgentsInventory.AgentEF.Status), AgentStatus.Online.ToString())], null);
		await this.AuditLog(logEntry);
		return result;
	}

	/// <summary>
	/// Registers a new Windows session (boot, login) for the specified agent. May be used as well on logoff and shutdown events.
	/// </summary>
	public async Task<bool> RegisterBootLoginAsync(WindowsSessionDto s, Guid agentId)
	{
		// Every hardware, OS and network column is overwritten from the session payload, so a
		// logoff or shutdown event sent with partial data replaces stored values as well. The
		// update runs directly in the database without loading the entity, so change tracking and
		// OnCreated hooks do not see it.
		var result = await this.GetEntityRepository().Where(x => x.Id == agentId).ExecuteUpdateAsync(x => x.SetProperty(p => p.SystemDisplayName, s.Device.SystemDisplayName)
																											.SetProperty(p => p.Domain, s.Device.Domain)
																											.SetProperty(p => p.DomainRole, s.Device.DomainRole)
																											.SetProperty(p => p.TotalMemoryKB, s.Device.TotalMemoryKB)
																											.SetProperty(p => p.AvailableMemoryKB, s.Device.AvailableMemoryKB)
																											.SetProperty(p => p.CPU_Name, s.Cpu.Name)
																											.SetProperty(p => p.CPU_Cores, s.Cpu.Cores)
																											.SetProperty(p => p.CPU_LogicalThreads, s.Cpu.LogicalThreads)
																											.SetProperty(p => p.CPU_BaseFrequencyMHz, s.Cpu.BaseFrequencyMHz)
																											.SetProperty(p => p.CPU_AverageLoadCurrent, s.CpuLoad.AverageLoadCurrent)
																											.SetProperty(p => p.CPU_LoadWorkDone, s.CpuLoad.LoadWorkDone)
																											.SetProperty(p => p.CPU_LoadMax, s.CpuLoad.LoadMax)
																											.SetProperty(p => p.CPU_LoadProportion, s.CpuLoad.LoadProportion)
																											.SetProperty(p => p.LastLogInDate, DateTime.Now)
																											.SetProperty(p => p.LastLogInPersonID, s.PersonId)
																											.SetProperty(p => p.OSPlatform, s.Device.OsPlatform)
																											.SetProperty(p => p.OSVersionBuild, s.Device.OsVersionBuild)
																											.SetProperty(p => p.SystemMotherboard, s.Device.Motherboard)
																											.SetProperty(p => p.SystemBIOS, s.Device.Bios)
																											.SetProperty(p => p.IPAddress, s.Cluster.IPAddress));

		var logEntry = AuditLogEntry.Create(AuditActionType.ConfidentialLogIn, nameof(Agent), agentId, null, null);
		await this.AuditLog(logEntry);
		// True only when a row with the given id existed. The audit entry above is written either
		// way, even when no agent matched.
		return result > 0;
 }

	/// <summary>
	/// Gets the agents queried with the specified <paramref name="filter"/> as <see cref="AgentGridInlineDto" />.
	/// </summary>
	/// <param name="filter">The filter to apply to the query.</param>
	/// <returns>The <see cref="DataAccessResult{TData}"/> containing <see cref="AgentGridInlineDto"/> list.</returns>
	public async Task<DataAccessResult<AgentGridInlineDto>> GetAgentInventoryForGridAsync(RepositoryFilter<AgentEF> filter)
	{
		// The disposal of the scope at method exit marks the end of the timed operation for the
		// log.
		using var scope = new OperationTimeLogger(this.ContextName, GetLogFilePath());
		var repo = this.GetEntityRepository();
		// Apply filter and projection in DAO layer
		var query = base.ApplyFilter(repo, filter)
					.Select(x => new AgentGridInlineDto
					{
						Id = x.Id,
						Principal = string.IsNullOrWhiteSpace(x.Principal.DisplayName) ? x.Principal.UserName : x.Principal.DisplayName,
						IPAddress = x.IPAddress,
						SystemDisplayName = x.SystemDisplayName,
						Domain = x.Domain,
						DomainRole = x.DomainRole,
						OSPlatform = x.OSPlatform,
						OSVersionBuild = x.OSVersionBuild,
						TotalMemoryKB = x.TotalMemoryKB,
						AvailableMemoryKB = x.AvailableMemoryKB,
						CPUName = x.CPU_Name,
						CPUCores = x.CPU_Cores,
						CPULogicalThreads = x.CPU_LogicalThreads,
						CPUBaseFrequencyMHz = x.CPU_BaseFrequencyMHz,
						CPUAverageLoadCurrent = x.CPU_AverageLoadCurrent,
						CPULoadWorkDone = x.CPU_LoadWorkDone,
						CPULoadMax = x.CPU_LoadMax,
						CPULoadProportion = x.CPU_LoadProportion,
						Motherboard = x.SystemMotherboard,
						SystemBIOS = x.SystemBIOS,
						RegistrationDate = x.RegistrationDate
					});

		// Materialize results for merging
		var agents = await query.ToListAsync();

		// Merge custom fields
		await MergeCustomFieldsAsync(agents, (agent, id) => agent.Id == id, agent => agent.Id);

		return new DataAccessResult<AgentGridInlineDto>(agents, ResultStatus.OK);
	}

	/// <summary>
	/// Gets all agents from the database.
	/// </summary>
	/// <returns>
	/// The <see cref="DataAccessResult{TData}"/> value containing list of <see cref="Agent"/>.
	/// </returns>
	public new async Task<DataAccessResult<Agent>> GetAllAsync()
	{
		// Passing a null filter applies no filter, so every agent is loaded with its custom fields
		// merged, then re-wrapped as Agent results.
		return (await this.GetAgentInventoryForGridAsync(null)).As<Agent>();
	}

	/// <inheritdoc />
	protected override void OnCreated(AgentEF entityBeingInserted)
	{
 }

	/// <summary>
	/// Modifies Mac Host of agent device. To delete Mac address must be set to empty string.
	/// </summary>
	public async Task<int> ModifyMacHostAsync(Guid agentId, string? macHostJson)
	{
		// The value is stored exactly as given with no JSON validation. An empty string clears the
		// MAC data, null writes a null column, and no audit entry is recorded for this change.
		var result = await this.GetEntityRepository()
			.Where(x => x.Id == agentId)
			.ExecuteUpdateAsync(x => x.SetProperty(p => p.MacAddresses, macHostJson));
		return result;
	}
	}
