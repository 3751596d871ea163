/*
 * Keeps the service-desk agent, management agent and business approver flags on persons and user
 * identities in line with their roles. The parameterless Synchronize clears every flag, then marks
 * user identities and afterwards persons from role-based ID lists. The per-person and per-identity
 * overloads compute the flags directly without a reset. Every path ranks service desk over
 * management over business approver, so at most one flag is written as true.
 */
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Services.Core;
public class PersonRoleMarkingService
{
	private readonly DAOContext context;

	public PersonRoleMarkingService(DAOContext context)
	{
		this.context = context;
	}

	public async Task Synchronize()
	{
		// Resets come first so anyone who has lost a role ends up with all flags false. The ID
		// lists below only turn flags on.
		await context.PersonDAORepository.ResetIsAgentForAll();
		await context.UserIdentityRepository.ResetIsAgentForAll();
		await context.PersonDAORepository.ResetBusinessApproverForAll();
		await context.UserIdentityRepository.ResetBusinessApproverForAll();
		
		var serviceDeskUserIds		= await context.UserIdentityRepository.GetUserIdentityIdsWithAgentServiceDeskWithoutSystemPersons();
		var managementUserIds		= await context.UserIdentityRepository.GetUserIdentityIdsWithAgentManagementWithoutSystemPersons();
		var businessApproverUserIds	= await context.UserIdentityRepository.GetUserIdentityIdsWithBusinessApproverWithoutSystemPersons();

		await SynchronizeUsers(
			serviceDeskUserIds,
			managementUserIds,
			businessApproverUserIds
		);


		// The person pass runs after the user pass. SetPersonFlags also writes through the user
		// identity repository's ForPerson setters, so its writes come last.
		var serviceDeskPersonIds	= await context.PersonDAORepository.GetPersonIdsWithAgentServiceDeskRoleWithoutSystemPersons();
		var managementPersonIds		= await context.PersonDAORepository.GetPersonIdsWithAgentManagementRoleWithoutSystemPersons();
		var businessApproverPersonIds	= await context.PersonDAORepository.GetPersonIdsWithBusinessApproverRoleWithoutSystemPersons();

		await SynchronizePersons(
			serviceDeskPersonIds,
			managementPersonIds,
			businessApproverPersonIds
		);
	}

	public async Task Synchronize(List<Guid> personIds)
	{
		// One person after another: the updates share one context, which runs one operation at a
		// time.
		foreach (var personId in personIds)
		{
			await Synchronize(personId);
		}
	}
	
	public async Task Synchronize(Guid personId)
	{
		// There is no reset here. All three flags are written explicitly, so a lost role is
		// cleared by writing false.
		var (isAgentServiceDesk, isAgentManagement, businessApprover) = await GetFlagsForPerson(personId);

		await SetPersonFlags(personId, isAgentServiceDesk, isAgentManagement, businessApprover);
	}
	
	public async Task Synchronize(Guid userIdentityId, Guid personId)
	{
		// Flags come from the user identity's roles and are written to both the identity and the
		// given person.
		var (isAgentServiceDesk, isAgentManagement, businessApprover) = await GetFlagsForUserIdentity(userIdentityId);

		await context.PersonDAORepository.SetIsAgent(personId, isAgentServiceDesk, isAgentManagement);
		await context.PersonDAORepository.SetBusinessApprover(personId, businessApprover);
		await context.UserIdentityRepository.SetIsAgent(userIdentityId, isAgentServiceDesk, isAgentManagement);
		await context.UserIdentityRepository.SetBusinessApprover(userIdentityId, businessApprover);
	}

	private async Task SynchronizeUsers(
		IEnumerable<Guid> serviceDeskUserIds,
		IEnumerable<Guid> managementUserIds,
		IEnumerable<Guid> businessApproverUserIds
	)
	{
		// An id in the service-desk list is removed from the other two lists, and a management id
		// is removed from the approver list. For example, an id in both the service-desk and
		// approver lists gets isAgentServiceDesk true and businessApprover false.
		var serviceDeskIds = serviceDeskUserIds.ToHashSet();

		var managementIds = managementUserIds
			.Except(serviceDeskIds)
			.ToHashSet();

		var businessApproverIds = businessApproverUserIds
			.Except(serviceDeskIds)
			.Except(managementIds)
			.ToHashSet();

		foreach (var id in serviceDeskIds)
		{
			await SetUserFlags(id, isAgentServiceDesk: true, isAgentManagement: false, businessApprover: false);
		}

		foreach (var id in managementIds)
		{
			await SetUserFlags(id, isAgentServiceDesk: false, isAgentManagement: true, businessApprover: false);
		}

		foreach (var id in businessApproverIds)
		{
			await SetUserFlags(id, isAgentServiceDesk: false, isAgentManagement: false, businessApprover: true);
		}
	}

	private async Task SynchronizePersons(
		IEnumerable<Guid> serviceDeskPersonIds,
		IEnumerable<Guid> managementPersonIds,
		IEnumerable<Guid> businessApproverPersonIds
	)
	{
		// Applies the same ranking as SynchronizeUsers, here to person IDs.
		var serviceDeskIds = serviceDeskPersonIds.ToHashSet();

		var managementIds = managementPersonIds
			.Except(serviceDeskIds)
			.ToHashSet();

		var businessApproverIds = businessApproverPersonIds
			.Except(serviceDeskIds)
			.Except(managementIds)
			.ToHashSet();

		foreach (var id in serviceDeskIds)
		{
			await SetPersonFlags(id, isAgentServiceDesk: true, isAgentManagement: false, businessApprover: false);
		}

		foreach (var id in managementIds)
		{
			await SetPersonFlags(id, isAgentServiceDesk: false, isAgentManagement: true, businessApprover: false);
		}

		foreach (var id in businessApproverIds)
		{
			await SetPersonFlags(id, isAgentServiceDesk: false, isAgentManagement: false, businessApprover: true);
		}
	}

	/// <summary>
	/// Writes only the user identity and leaves the person record alone.
	/// </summary>
	private async Task SetUserFlags(Guid userIdentityId, bool isAgentServiceDesk, bool isAgentManagement, bool businessApprover)
	{
		await context.UserIdentityRepository.SetIsAgent(userIdentityId, isAgentServiceDesk, isAgentManagement);
		await context.UserIdentityRepository.SetBusinessApprover(userIdentityId, businessApprover);
	}

	/// <summary>
	/// Writes the person record, then the same flags through the user identity repository's
	/// per-person setters.
	/// </summary>
	private async Task SetPersonFlags(Guid personId, bool isAgentServiceDesk, bool isAgentManagement, bool businessApprover)
	{
		await context.PersonDAORepository.SetIsAgent(personId, isAgentServiceDesk, isAgentManagement);
		await context.PersonDAORepository.SetBusinessApprover(personId, businessApprover);

		await context.UserIdentityRepository.SetIsAgentForPerson(personId, isAgentServiceDesk, isAgentManagement);
		await context.UserIdentityRepository.SetBusinessApproverForPerson(personId, businessApprover);
	}

	/// <summary>
	/// The checks stop at the first role found, so a service-desk agent is never queried for the
	/// other two roles.
	/// </summary>
	private async Task<(bool serviceDesk, bool management, bool businessApprover)> GetFlagsForPerson(Guid personId)
	{
		if (await context.PersonDAORepository.HasAgentServiceDeskRole(personId))
			return (true, false, false);

		if (await context.PersonDAORepository.HasAgentManagementRole(personId))
			return (false, true, false);

		var businessApprover = await context.PersonDAORepository.HasBusinessApproverRole(personId);
		return (false, false, businessApprover);
	}

	private async Task<(bool serviceDesk, bool management, bool businessApprover)> GetFlagsForUserIdentity(Guid userIdentityId)
	{
		if (await context.UserIdentityRepository.HasAgentServiceDeskRole(userIdentityId))
			return (true, false, false);

		if (await context.UserIdentityRepository.HasAgentManagementRole(userIdentityId))
			return (false, true, false);

		var businessApprover = await context.UserIdentityRepository.HasBusinessApproverRole(userIdentityId);
		return (false, false, businessApprover);
	}
}
