/*
 * Builds per-entity data-access level objects for the calling user or a given person, and merges
 * in the levels granted to each manager that person deputizes for. Each data-access getter passes
 * a type-specific builder to GetAccessLevelsForUserAndManagersDeputedBy, either directly or
 * through GetBasicDataAccessLevel. That method loads the deputed managers and gets the granted
 * parameters, keyed by user id, from GetGrantedDataAccessLevelsParameters. It then groups them by
 * conditional data-access group and calls the builder once per group. Builders copy the matching
 * parameter objects onto a new level, take its AccessLevel from the group's first parameter, and
 * turn "my ..." flags into concrete ids through repository lookups. Separately,
 * GetMetUserConditionalGroups and GetUsersFromGroups check conditional groups' conditions against
 * a caller service or against impersonated identities.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Kendo.Mvc.Extensions;
using Microsoft.Extensions.Caching.Memory;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Core.Services
{
    using Pelbefen.Domain.Entities.Organizations;
    using Pelbefen.Domain.Entities.AccessLevels;
    using Pelbefen.Domain.Entities.Users;
	/// <summary>
	/// Holds one caller context and one data context for its whole life. The getters without a
	/// personId build levels for callingUser, and every getter filters grants through the
	/// instance's validAccesslevels list, so results depend on what earlier calls on the same
	/// instance added to that list.
	/// </summary>
	public class UserConditionalGroupService
	{
		/// <summary>
		/// Supplies UserId and IdentityId to the parameterless getters. It also supplies IdentityId
		/// and UserIsAgent inside the knowledge-base builder, even when that builder runs for a
		/// deputed manager or for a personId overload.
		/// </summary>
		ICallingUserService callingUser;
		readonly IMemoryCache cache;
		/// <summary>
		/// Repository access for all builders; it is also handed to SubjectConditionFactory when
		/// group conditions are checked.
		/// </summary>
		DAOContext context;

		/// <summary>
		/// Being an expression-bodied property, it returns a new options object on each read, so a
		/// change made to one returned instance never reaches another.
		/// </summary>
		static MemoryCacheEntryOptions CacheOptions => new MemoryCacheEntryOptions
		{
			AbsoluteExpirationRelativeToNow = TimeSpan.FromMinutes(5),  // Cache totally expires after 5 minutes
			SlidingExpiration = TimeSpan.FromMinutes(2)                 // Refreshes if accessed within 2 minutes
		};

		/// <summary>
		/// Starts with Read, Write and Allow, the levels the data-access groups grant (Allow: the administrators' data-source group). The forSelection overloads add Selection to this
		/// instance field, and it then stays in the list for every later call made on the same
		/// service instance.
		/// </summary>
		List<AccessLevel> validAccesslevels = new List<AccessLevel> { AccessLevel.Read, AccessLevel.Write, AccessLevel.Allow };

		/// <summary>
		/// Dependencies are only stored here; the first repository call happens inside a getter.
		/// </summary>
		public UserConditionalGroupService(ICallingUserService callingUser, IMemoryCache cache, DAOContext context)
		{
			this.callingUser = callingUser;
			this.cache = cache;
			this.context = context;
		}

		/// <summary>
		/// Collects levels for the caller plus every manager the caller deputizes for. The acquirer
		/// is a per-entity builder, called once per pair of user id and conditional data-access
		/// group, and any level whose IsEmpty returns true is dropped. Example: the caller holds
		/// Read params P1 and P2 from group G1 and Write param P3 from G2, and deputizes for
		/// manager M, who has P4 from G1. The dictionary then has two keys, the loops make three
		/// acquirer calls with [P1,P2], [P3] and [P4], and up to three levels come back.
		/// </summary>
		async Task<List<T>> GetAccessLevelsForUserAndManagersDeputedBy<T>(Func<Guid, List<DataAccessLevelParameters>, Task<List<T>>> accessLevelsForUserAcquirer, List<DataAccessLevelType> accessLevelTypeFilter) where T : DataAccessLevel
		{
			List<T> accessLevels = new List<T>();

			// The ManagerId list comes from deputy records in which the caller is the deputy. An
			// empty Data gives no managers, which leaves only the caller's own grants.
			List<Guid> managersDeputedByUser = (await context.DeputyManagerRepository.GetAllWithDeputyAsNotTrackingAsync(callingUser.UserId))!.Data.Select(x => x.ManagerId).ToList();
			// The caller's own grants are looked up by IdentityId and the managers' grants by
			// person id; a missing IdentityId falls back to Guid.Empty.
			Dictionary<Guid, List<DataAccessLevelParameters>> grantedDataAccessLevels = await this.GetGrantedDataAccessLevelsParameters(callingUser.UserId, callingUser?.IdentityId ?? Guid.Empty, managersDeputedByUser, accessLevelTypeFilter);
			// GroupBy never yields an empty group, which is what lets every builder read
			// parameters[0]. A user whose list is empty causes no acquirer call.
			foreach (var (userId, dataAccessLevels) in grantedDataAccessLevels)
				foreach (var group in dataAccessLevels.GroupBy(x => x.UserConditionalDataAccessGroupId))
					accessLevels.AddRange((await accessLevelsForUserAcquirer(userId, group.ToList())).Where(x => !x.IsEmpty()));

			return accessLevels;
		}

		/// <summary>
		/// Same flow as the caller variant, but for any person: the deputy lookup uses personId,
		/// and the identity is resolved from the person record. The builders still read
		/// validAccesslevels, and the knowledge-base builder still reads callingUser.
		/// </summary>
		async Task<List<T>> GetAccessLevelsForUserAndManagersDeputedBy<T>(Func<Guid, List<DataAccessLevelParameters>, Task<List<T>>> accessLevelsForUserAcquirer, Guid personId, List<DataAccessLevelType> accessLevelTypeFilter) where T : DataAccessLevel
		{
			List<T> accessLevels = new List<T>();

			List<Guid> managersDeputedByUser = (await context.DeputyManagerRepository.GetAllWithDeputyAsNotTrackingAsync(personId))!.Data.Select(x => x.ManagerId).ToList();
			// GetPersonUserIdentityId may return null, in which case Guid.Empty is passed on as
			// the identity to query.
			Dictionary<Guid, List<DataAccessLevelParameters>> grantedDataAccessLevels = await this.GetGrantedDataAccessLevelsParameters(personId, (await context.PersonDAORepository.GetPersonUserIdentityId(personId)) ?? Guid.Empty, managersDeputedByUser, accessLevelTypeFilter);
			foreach (var (userId, dataAccessLevels) in grantedDataAccessLevels)
				foreach (var group in dataAccessLevels.GroupBy(x => x.UserConditionalDataAccessGroupId))
					accessLevels.AddRange((await accessLevelsForUserAcquirer(userId, group.ToList())).Where(x => !x.IsEmpty()));

			return accessLevels;
		}

		/// <summary>
		/// GetAccessLevelTypes supplies the issue-related access-level types, so only grants of
		/// those types are fetched for the caller and the caller's managers.
		/// </summary>
		public Task<List<IssueDataAccessLevel>> GetIssueDataAccessLevels()
			=> this.GetAccessLevelsForUserAndManagersDeputedBy(this.GetIssueDataAccessLevels, IssueDataAccessLevel.GetAccessLevelTypes());

		/// <summary>
		/// Issue levels for personId and the managers that person deputizes for, limited to the
		/// issue types.
		/// </summary>
		public Task<List<IssueDataAccessLevel>> GetIssueDataAccessLevels(Guid personId)
			=> this.GetAccessLevelsForUserAndManagersDeputedBy(this.GetIssueDataAccessLevels, personId, IssueDataAccessLevel.GetAccessLevelTypes());

		/// <summary>
		/// Lets the caller narrow the types; for example, passing a single type keeps only grants
		/// of that kind. The list goes to the repository as is.
		/// </summary>
		public Task<List<IssueDataAccessLevel>> GetIssueDataAccessLevels(Guid personId, List<DataAccessLevelType> accessLevelTypeFilter)
			=> this.GetAccessLevelsForUserAndManagersDeputedBy(this.GetIssueDataAccessLevels, personId, accessLevelTypeFilter);

		/// <summary>
		/// Builds one issue level from one group's parameters. Each property takes the first
		/// parameter of its exact type, so a second parameter of the same type is ignored and a
		/// missing type leaves the property null. The person is read once with group memberships
		/// and organisation links, and Data[0] is read wherever a "my ..." flag needs them, which
		/// requires the person to exist.
		/// </summary>
		async Task<List<IssueDataAccessLevel>> GetIssueDataAccessLevels(Guid personId, List<DataAccessLevelParameters> parameters)
		{
			DataAccessResult<Person> user = (await context.PersonDAORepository.GetAsNoTrackingAsync(personId, new DataQuery().AddWith("UserGroupMember").AddWith("OrganizationPerson")));

			IssueDataAccessLevel accessLevel = new IssueDataAccessLevel(personId)
			{
				CategoryAccessLevel = parameters.OfType<IssueWithCategoriesDataAccessLevelParams>().FirstOrDefault(),
				CostCenterAccessLevel = parameters.OfType<IssueWithCostCentersDataAccessLevelParams>().FirstOrDefault(),
				AssigneGroupAccessLevel = parameters.OfType<IssueWithAssigneeGroupDataAccessLevelParams>().FirstOrDefault(),
				AssigneAccessLevel = parameters.OfType<IssueWithAssigneeDataAccessLevelParams>().FirstOrDefault(),
				ReporterOrganizationAccessLevel = parameters.OfType<IssueWithOrganizationsDataAccessLevelParams>().FirstOrDefault(),
				SubordinateAccessLevel = parameters.OfType<IssueWithSubordinateDataAccessLevelParams>().FirstOrDefault(),
				UserAccessLevel = parameters.OfType<IssueWithUserDataAccessLevelParams>().FirstOrDefault(),
				UserGroupMemberAccessLevel = parameters.OfType<IssueWithUserGroupMemberDataAccessLevelParams>().FirstOrDefault(),
				ReporterDepartmentAccessLevel = parameters.OfType<IssueWithReporterDepartmentDataAccessLevelParams>().FirstOrDefault(),
				ReporterLocationAccessLevel = parameters.OfType<IssueWithReporterLocationDataAccessLevelParams>().FirstOrDefault(),
				ReporterCompanyAccessLevel = parameters.OfType<IssueWithReporterCompanyDataAccessLevelParams>().FirstOrDefault(),
				ReporterOrganizationalUnitAccessLevel = parameters.OfType<IssueWithReporterOrganizationalUnitDataAccessLevelParams>().FirstOrDefault(),
				ReporterLocationStructureAccessLevel = parameters.OfType<IssueWithReporterLocationStructureDataAccessLevelParams>().FirstOrDefault(),
				TypesAccessLevel = parameters.OfType<IssueWithTypesDataAccessLevelParams>().FirstOrDefault(),
				StatusesAccessLevel = parameters.OfType<IssueWithStatusesDataAccessLevelParams>().FirstOrDefault(),
				PrioritiesAccessLevel = parameters.OfType<IssueWithPrioritiesDataAccessLevelParams>().FirstOrDefault()
			};
			// The whole level takes its Read/Write/Allow/Selection value from the first parameter
			// of the group.
			accessLevel.AccessLevel = parameters[0].AccessLevel;

			// MyUserAssigneGroupIssues becomes the ids of the user groups the person belongs to,
			// added after any ids already configured.
			if (accessLevel.AssigneGroupAccessLevel?.MyUserAssigneGroupIssues ?? false)
			{
				accessLevel.AssigneGroupAccessLevel.AllowedUserAssigneGroup.AddRange(user.Data[0].UserGroupMember.Select(x => x.UserGroupId).ToList());
			}

			// The pattern binds the parameter only when it is present. AllowedUserGroups is
			// created if null before ids are added, whereas the other lists in this method are
			// added to directly.
			if (accessLevel.UserGroupMemberAccessLevel is { } param1)
			{
				param1.AllowedUserGroups ??= [];
				if (param1.MyUserGroups)
					param1.AllowedUserGroups.AddRange(await context.UserGroupRepository.GetAllUserGroupIdsForUser(personId));
			}

			// Organisation links without an OrganizationId are skipped; links to O1 and to no
			// organisation add only O1.
			if (accessLevel.ReporterOrganizationAccessLevel?.MyOrganizations ?? false)
			{
				List<Guid> allowedReporterOrganizations = user.Data[0].OrganizationPerson.Select(x => x.OrganizationId).Where(x => x.HasValue).Select(x => x.Value).ToList();
				accessLevel.ReporterOrganizationAccessLevel.AllowedReporterOrganizations.AddRange(allowedReporterOrganizations);
			}

			// Department, location and company are matched as strings, and null values are dropped
			// before the strings are added.
			if (accessLevel.ReporterDepartmentAccessLevel?.MyReporterDepartments ?? false)
			{
				List<string> myReporterDepartments = user.Data[0].OrganizationPerson.Select(x => x.Department).Where(x => x != null).ToList();
				accessLevel.ReporterDepartmentAccessLevel.AllowedReporterDepartments.AddRange(myReporterDepartments);
			}

			if (accessLevel.ReporterLocationAccessLevel?.MyReporterLocations ?? false)
			{
				List<string> myReporterLocations = user.Data[0].OrganizationPerson.Select(x => x.Location).Where(x => x != null).ToList();
				accessLevel.ReporterLocationAccessLevel.AllowedReporterLocations.AddRange(myReporterLocations);
			}

			if (accessLevel.ReporterCompanyAccessLevel?.MyReporterCompanies ?? false)
			{
				List<string> myReporterCompanis = user.Data[0].OrganizationPerson.Select(x => x.Company).Where(x => x != null).ToList();
				accessLevel.ReporterCompanyAccessLevel.AllowedReporterCompanies.AddRange(myReporterCompanis);
			}

			// Organisational-structure ids of the person's links, with links lacking one skipped.
			if (accessLevel.ReporterOrganizationalUnitAccessLevel?.MyOrganizationalUnits ?? false)
			{
				List<Guid> myUnits = user.Data[0].OrganizationPerson.Select(x => x.OrganizationalStructureId).Where(x => x.HasValue).Select(x => x.Value).ToList();
				accessLevel.ReporterOrganizationalUnitAccessLevel.AllowedOrganizationalUnits.AddRange(myUnits);
			}

			// Repeats the append above, so with MyOrganizationalUnits set and own units U1 and U2
			// the list holds U1, U2, U1, U2 here. The Distinct inside
			// FillAllowedOrganizationalUnitsAsync then reduces it to U1 and U2.
			if (accessLevel.ReporterOrganizationalUnitAccessLevel?.MyOrganizationalUnits ?? false)
			{
				List<Guid> myUnits = user.Data[0].OrganizationPerson.Select(x => x.OrganizationalStructureId).Where(x => x.HasValue).Select(x => x.Value).ToList();
				accessLevel.ReporterOrganizationalUnitAccessLevel.AllowedOrganizationalUnits.AddRange(myUnits);
			}

			// Expands by hierarchy level when configured and removes duplicates; skipped when the
			// group has no reporter organisational-unit parameter.
			if (accessLevel.ReporterOrganizationalUnitAccessLevel != null)
				await this.FillAllowedOrganizationalUnitsAsync(accessLevel.ReporterOrganizationalUnitAccessLevel, personId);

			// Returns one level per group; the collecting method then drops it if IsEmpty is true.
			return new List<IssueDataAccessLevel>() { accessLevel };
		}
		public Task<List<AnnouncementDataAccessLevel>> GetAnnouncementDataAccessLevels()
			=> this.GetAccessLevelsForUserAndManagersDeputedBy(this.GetAnnouncementDataAccessLevels, AnnouncementDataAccessLevel.GetAccessLevelTypes());
		/// <summary>
		/// Like the issue builder, but only the author organisational-unit flag is resolved.
		/// FillAllowedOrganizationalUnitsAsync is not called, so no hierarchy expansion or
		/// deduplication takes place.
		/// </summary>
		async Task<List<AnnouncementDataAccessLevel>> GetAnnouncementDataAccessLevels(Guid personId, List<DataAccessLevelParameters> parameters)
		{
			DataAccessResult<Person> user = (await context.PersonDAORepository.GetAsNoTrackingAsync(personId, new DataQuery().AddWith("UserGroupMember").AddWith("OrganizationPerson")));

			var accessLevel = new AnnouncementDataAccessLevel(personId)
			{
				AnnouncementAccessLevel = parameters.OfType<AnnouncementDataAccessLevelParams>().FirstOrDefault(),
				AnnouncementWithAuthorOrganizationalUnitDataAccessLevel = parameters.OfType<AnnouncementWithAuthorOrganizationalUnitDataAccessLevelParams>().FirstOrDefault(),
				AnnouncementWithUserDataAccessLevel = parameters.OfType<AnnouncementWithUserDataAccessLevelParams>().FirstOrDefault()
			};
			accessLevel.AccessLevel = parameters[0].AccessLevel;

			if (accessLevel.AnnouncementWithAuthorOrganizationalUnitDataAccessLevel?.MyOrganizationalUnits ?? false)
			{
				List<Guid> myUnits = user!.Data[0].OrganizationPerson.Select(x => x.OrganizationalStructureId).Where(x => x.HasValue).Select(x => x.Value).ToList();
				accessLevel.AnnouncementWithAuthorOrganizationalUnitDataAccessLevel.AllowedOrganizationalUnits.AddRange(myUnits);
			}


			return [accessLevel];
		}

		/// <summary>
		/// Adding Selection happens before the grants are fetched, so Selection grants count in
		/// this call. Each true call adds another entry, but Contains matches the same way, so only
		/// the list's length changes.
		/// </summary>
		public Task<List<ConfigurationItemDataAccessLevel>> GetConfigurationItemDataAccessLevel(bool forSelection = false)
		{
			if (forSelection)
				this.validAccesslevels.Add(AccessLevel.Selection);
			return this.GetAccessLevelsForUserAndManagersDeputedBy(this.GetConfigurationItemDataAccessLevel, ConfigurationItemDataAccessLevel.GetAccessLevelTypes());
		}

		/// <summary>
		/// Own organisational units and the structures the person manages both go into
		/// AllowedOrganizationalStructures. MyOrganization fills the level's UserOrganizations
		/// rather than a parameter list.
		/// </summary>
		async Task<List<ConfigurationItemDataAccessLevel>> GetConfigurationItemDataAccessLevel(Guid personId, List<DataAccessLevelParameters> parameters)
		{
			var accessLevel = new ConfigurationItemDataAccessLevel(personId)
			{
				TypeAccessLevel = parameters.OfType<ConfigurationItemWithTypeDataAccessLevelParams>().FirstOrDefault(),
				OrganizationalStructureAccessLevel = parameters.OfType<ConfigurationItemWithOrganizationalStructureDataAccessLevelParams>().FirstOrDefault(),
				OrganizationAccessLevel = parameters.OfType<ConfigurationItemWithOrganizationDataAccessLevelParams>().FirstOrDefault(),
			};
			accessLevel.AccessLevel = parameters[0].AccessLevel;

			if (accessLevel.OrganizationalStructureAccessLevel?.MyOrganizationalStructure ?? false)
			{
				// Reads the person with organisation links; Data[0] must exist when this flag is
				// set.
				List<Guid> myOrganizationUnits = (await (context.PersonDAORepository.GetAsync(personId, new DataQuery().AddWith("OrganizationPerson"))))!.Data[0].OrganizationPerson.Select(x => x.OrganizationalStructureId).Where(x => x.HasValue).Select(x => x.Value).ToList();
				accessLevel.OrganizationalStructureAccessLevel.AllowedOrganizationalStructures.AddRange(myOrganizationUnits);
			}

			// Managed structures are added by their own ids. A unit that is both the person's own
			// and managed by them appears twice until the Distinct in
			// FillAllowedOrganizationalUnitsAsync removes the copy.
			if (accessLevel.OrganizationalStructureAccessLevel?.ManagedOrganizationalStructures ?? false)
			{
				List<Guid> managedOrgainizationUnitIds = (await context.OrganizationalStructuresRepository.GetAllManagedBy(personId))!.Data.Select(x => x.Id).ToList();
				accessLevel.OrganizationalStructureAccessLevel.AllowedOrganizationalStructures.AddRange(managedOrgainizationUnitIds);
			}

			if (accessLevel.OrganizationAccessLevel?.MyOrganization ?? false)
			{
				List<OrganizationPerson> organizationPersons = (await context.OrganizationPersonRepository.GetAllForPersonAsNoTrackingAsync(personId)).Data;
				// DistinctBy keeps one link per organisation, so links to O1, O1, O2 and none give
				// [O1, O2].
				accessLevel.UserOrganizations = organizationPersons.Where(x => x.OrganizationId.HasValue).DistinctBy(x => x.OrganizationId).Select(x => x.OrganizationId!.Value).ToList();
			}

			if (accessLevel.OrganizationalStructureAccessLevel != null)
				await this.FillAllowedOrganizationalUnitsAsync(accessLevel.OrganizationalStructureAccessLevel, personId);

			return new List<ConfigurationItemDataAccessLevel>() { accessLevel };
		}


		public Task<List<PersonDataAccessLevel>> GetPersonDataAccessLevel(bool forSelection = false)
		{
			if (forSelection)
				this.validAccesslevels.Add(AccessLevel.Selection);
			return this.GetAccessLevelsForUserAndManagersDeputedBy(this.GetPersonDataAccessLevel, PersonDataAccessLevel.GetAccessLevelTypes());
		}

		/// <summary>
		/// Two separate reads of organisation links fill UserOrganizations and
		/// UserOrganizationalStructures, each with duplicate ids removed. Hierarchy expansion then
		/// applies to the organisational-unit parameter.
		/// </summary>
		async Task<List<PersonDataAccessLevel>> GetPersonDataAccessLevel(Guid personId, List<DataAccessLevelParameters> parameters)
		{
			var accessLevel = new PersonDataAccessLevel(personId)
			{
				OrganizationAccessLevel = parameters.OfType<PersonWithOrganizationDataAccessLevelParams>().FirstOrDefault(),
				OrganizationalUnitAccessLevel = parameters.OfType<PersonWithOrganizationalUnitAccessLevelParams>().FirstOrDefault()
			};
			accessLevel.AccessLevel = parameters[0].AccessLevel;

			if (accessLevel.OrganizationAccessLevel?.MyOrganization ?? false)
			{
				List<OrganizationPerson> organizationPersons = (await context.OrganizationPersonRepository.GetAllForPersonAsNoTrackingAsync(personId)).Data;
				accessLevel.UserOrganizations = organizationPersons.Where(x => x.OrganizationId.HasValue).DistinctBy(x => x.OrganizationId).Select(x => x.OrganizationId!.Value).ToList();
			}

			// This reads the links a second time rather than reusing the list from the
			// organisation step, because each step runs on its own flag.
			if (accessLevel.OrganizationalUnitAccessLevel?.MyOrganizationalUnit ?? false)
			{
				List<OrganizationPerson> organizationPersons = (await context.OrganizationPersonRepository.GetAllForPersonAsNoTrackingAsync(personId)).Data;
				accessLevel.UserOrganizationalStructures = organizationPersons.Where(x => x.OrganizationalStructureId.HasValue).DistinctBy(x => x.OrganizationalStructureId).Select(x => x.OrganizationalStructureId!.Value).ToList();
			}

			if (accessLevel.OrganizationalUnitAccessLevel != null)
				await this.FillAllowedOrganizationalUnitsAsync(accessLevel.OrganizationalUnitAccessLevel, personId);

			return new List<PersonDataAccessLevel>() { accessLevel };
		}



		public Task<List<AssetDataAccessLevel>> GetAssetDataAccessLevel(bool forSelection = false)
		{
			if (forSelection)
				this.validAccesslevels.Add(AccessLevel.Selection);
			return this.GetAccessLevelsForUserAndManagersDeputedBy(this.GetAssetDataAccessLevel, AssetDataAccessLevel.GetAccessLevelTypes());
		}

		/// <summary>
		/// Resolves organisations, organisational structures and location structures for assets.
		/// Hierarchy expansion of organisational structures runs in the middle, before the location
		/// steps, and both structure lists are deduplicated again at the end.
		/// </summary>
		async Task<List<AssetDataAccessLevel>> GetAssetDataAccessLevel(Guid personId, List<DataAccessLevelParameters> parameters)
		{
			var accessLevel = new AssetDataAccessLevel(personId)
			{
				TypeAccessLevel = parameters.OfType<AssetWithTypeDataAccessLevelParams>().FirstOrDefault(),
				OrganizationalStructureAccessLevel = parameters.OfType<AssetWithOrganizationalStructureDataAccessLevelParams>().FirstOrDefault(),
				LocationStructureAccessLevel = parameters.OfType<AssetWithLocationStructureDataAccessLevelParams>().FirstOrDefault(),
				SubordinateAccessLevel = parameters.OfType<AssetWithSubordinateDataAccessLevelParams>().FirstOrDefault(),
				UserAccessLevel = parameters.OfType<AssetWithUserDataAccessLevelParams>().FirstOrDefault(),
				OrganizationAccessLevel = parameters.OfType<AssetWithOrganizationDataAccessLevelParams>().FirstOrDefault()
			};
			accessLevel.AccessLevel = parameters[0].AccessLevel;


			if (accessLevel.OrganizationAccessLevel?.MyOrganizations ?? false)
			{
				// GetValueOrDefault is only reached after the HasValue filter, so the values are
				// the actual organisation ids.
				List<Guid> myUnits = (await context.OrganizationPersonRepository.GetAllForPersonAsync(personId, new DataQuery())).Data.Where(x => x.OrganizationId.HasValue).Select(x => x.OrganizationId.GetValueOrDefault()).ToList();
				accessLevel.OrganizationAccessLevel.AllowedAssetOrganizations.AddRange(myUnits);
			}

			if (accessLevel.OrganizationalStructureAccessLevel?.MyOrganizationalStructure ?? false)
			{
				List<Guid> myUnits = (await context.PersonDAORepository.GetAsync(personId, new DataQuery().AddWith("OrganizationPerson")) )!.Data[0].OrganizationPerson.Select(x => x.OrganizationalStructureId).Where(x => x.HasValue).Select(x => x.Value).ToList();
				accessLevel.OrganizationalStructureAccessLevel.AllowedOrganizationalStructures.AddRange(myUnits);
			}

			// Adds the structures the person manages by id, on top of the person's own.
			if (accessLevel.OrganizationalStructureAccessLevel?.ManagedOrganizationalStructures ?? false)
			{
				List<Guid> managedOrgainizationUnitIds = (await context.OrganizationalStructuresRepository.GetAllManagedBy(personId))!.Data.Select(x => x.Id).ToList();
				accessLevel.OrganizationalStructureAccessLevel.AllowedOrganizationalStructures.AddRange(managedOrgainizationUnitIds);
			}

			if (accessLevel.OrganizationalStructureAccessLevel != null)
				await this.FillAllowedOrganizationalUnitsAsync(accessLevel.OrganizationalStructureAccessLevel, personId);

			if (accessLevel.LocationStructureAccessLevel?.MyLocationStructures ?? false)
			{
				List<Guid> myUnits = (await (context.PersonDAORepository.GetAsync(personId, new DataQuery().AddWith("OrganizationPerson"))))!.Data[0].OrganizationPerson.Select(x => x.LocationStructureId).Where(x => x.HasValue).Select(x => x.Value).ToList();
				accessLevel.LocationStructureAccessLevel.AllowedLocationStructures.AddRange(myUnits);
			}

			if (accessLevel.LocationStructureAccessLevel?.ManagedLocationStructures ?? false)
			{
				// Each managed location unit is expanded with GetLocUnitsFromLevelDownAsync using
				// the fixed level argument 0, while the next block passes the configured
				// LocationStructureHierarchyLevel.
				List<Guid> managedLocationUnitIds = (await context.LocationStructureRepository.GetAllManagedBy(personId))!.Data.Select(x => x.Id).ToList();     
				foreach (Guid locUnitId in managedLocationUnitIds)
					accessLevel.LocationStructureAccessLevel.AllowedLocationStructures.AddRange(await context.LocationStructureRepository.GetLocUnitsFromLevelDownAsync(locUnitId, 0));
			}

			// Starts from the person's own location units and adds the units returned for the
			// configured hierarchy level. These can overlap with the earlier steps, which is why
			// the list is deduplicated below.
			if (accessLevel.LocationStructureAccessLevel?.UseLocationStructureHierarchyLevel ?? false)
			{
				List<Guid> myUnits = (await (context.PersonDAORepository.GetAsync(personId, new DataQuery().AddWith("OrganizationPerson"))))!.Data[0].OrganizationPerson.Select(x => x.LocationStructureId).Where(x => x.HasValue).Select(x => x.Value).ToList();
				foreach (Guid locUnitId in myUnits)
					accessLevel.LocationStructureAccessLevel.AllowedLocationStructures.AddRange(await context.LocationStructureRepository.GetLocUnitsFromLevelDownAsync(locUnitId, accessLevel.LocationStructureAccessLevel.LocationStructureHierarchyLevel));
			}

			// Replaces each list with a new one holding every id once, so [A, B, A, C] becomes A,
			// B and C.
			if (accessLevel.OrganizationalStructureAccessLevel is not null)
				accessLevel.OrganizationalStructureAccessLevel.AllowedOrganizationalStructures = [.. accessLevel.OrganizationalStructureAccessLevel.AllowedOrganizationalStructures.Distinct()];
			if (accessLevel.LocationStructureAccessLevel is not null)
				accessLevel.LocationStructureAccessLevel.AllowedLocationStructures = [.. accessLevel.LocationStructureAccessLevel.AllowedLocationStructures.Distinct()];

			return new List<AssetDataAccessLevel>() { accessLevel };
		}


		public Task<List<ConfigurationItemRelationDataAccessLevel>> GetConfigurationItemRelationDataAccessLevel()
			=> this.GetAccessLevelsForUserAndManagersDeputedBy(this.GetConfigurationItemRelationDataAccessLevel, ConfigurationItemRelationDataAccessLevel.GetAccessLevelTypes());

		/// <summary>
		/// Turns "connected to user from my organisational unit" into the person's units and all
		/// their descendants, then applies hierarchy expansion. It also sets the subordinate
		/// parameter's user groups, subgroups included.
		/// </summary>
		async Task<List<ConfigurationItemRelationDataAccessLevel>> GetConfigurationItemRelationDataAccessLevel(Guid personId, List<DataAccessLevelParameters> parameters)
		{
			var accessLevel = new ConfigurationItemRelationDataAccessLevel(personId)
			{
				SubordinateAccessLevel = parameters.OfType<ConfigurationItemRelationWithSubordinateDataAccessLevelParams>().FirstOrDefault(),
				TypeAccessLevel = parameters.OfType<ConfigurationItemRelationWithTypeDataAccessLevelParams>().FirstOrDefault(),
				UserAccessLevel = parameters.OfType<ConfigurationItemRelationWithUserDataAccessLevelParams>().FirstOrDefault(),
				IssueAccessLevel = parameters.OfType<ConfigurationItemRelationWithIssueDataAccessLevelParams>().FirstOrDefault()
			};
			accessLevel.AccessLevel = parameters[0].AccessLevel;

			if (accessLevel.UserAccessLevel?.ConnectedToUserFromMyOrganizationalUnit ?? false)
			{
				List<Guid> callerUnits = (await (context.PersonDAORepository.GetAsync(personId, new DataQuery().AddWith("OrganizationPerson"))))!.Data[0].OrganizationPerson.Select(x => x.OrganizationalStructureId).Where(x => x.HasValue).Select(x => x.Value).ToList();
				// Iterates over a copy because the loop appends to callerUnits; adding to a List
				// while enumerating it throws InvalidOperationException. Only the original units
				// are expanded: own unit A with descendants B and C gives [A, B, C].
				foreach (var id in callerUnits.ToList())
				{
					List<Guid> children = await context.OrganizationalStructuresRepository.GetAllByParentIdRecursive(id);
					if (children.Any()) callerUnits.AddRange(children);
				}
				accessLevel.UserAccessLevel.ConnectedToUserFromOrganizationalUnits.AddRange(callerUnits);
				// Merges with any configured ids and removes duplicates.
				accessLevel.UserAccessLevel.ConnectedToUserFromOrganizationalUnits = accessLevel.UserAccessLevel.ConnectedToUserFromOrganizationalUnits.Distinct().ToList();
			}

			if (accessLevel.UserAccessLevel != null)
				await FillAllowedOrganizationalUnitsAsync(accessLevel.UserAccessLevel, personId);

			// Assigns UserGroupIds rather than appending, so any ids configured on the subordinate
			// parameter are replaced.
			if (accessLevel.SubordinateAccessLevel != null)
				accessLevel.SubordinateAccessLevel.UserGroupIds = await context.UserGroupRepository.GetAllUserGroupIdsForUser(personId, includeSubgroups: true);

			return new List<ConfigurationItemRelationDataAccessLevel>() { accessLevel };
		}

		public Task<List<DocumentDataAccessLevel>> GetDocumentDataAccessLevel()
			=> this.GetAccessLevelsForUserAndManagersDeputedBy(this.GetDocumentDataAccessLevel, DocumentDataAccessLevel.GetAccessLevelTypes());

		/// <summary>
		/// The department flag and the organisational-unit flag each read the person separately.
		/// Department names are copied as strings with nulls dropped, and no hierarchy expansion
		/// follows.
		/// </summary>
		async Task<List<DocumentDataAccessLevel>> GetDocumentDataAccessLevel(Guid personId, List<DataAccessLevelParameters> parameters)
		{
			var accessLevel = new DocumentDataAccessLevel(personId)
			{
				SubordinateAccessLevel = parameters.OfType<DocumentWithSubordinateDataAccessLevelParams>().FirstOrDefault(),
				TypeAccessLevel = parameters.OfType<DocumentWithTypeDataAccessLevelParams>().FirstOrDefault(),
				UserAccessLevel = parameters.OfType<DocumentWithUserDataAccessLevelParams>().FirstOrDefault(),
				DepartmentAccessLevel = parameters.OfType<DocumentWithDepartmentDataAccessLevelParams>().FirstOrDefault(),
				OrganizationalUnitAccessLevel = parameters.OfType<DocumentWithOrganizationalUnitDataAccessLevelParams>().FirstOrDefault()
			};
			accessLevel.AccessLevel = parameters[0].AccessLevel;

			if (accessLevel.DepartmentAccessLevel?.UserDepartments ?? false)
			{
				List<string> myUnits = (await (context.PersonDAORepository.GetAsync(personId, new DataQuery().AddWith("OrganizationPerson"))))!.Data[0].OrganizationPerson.Select(x => x.Department).Where(x => x != null).ToList();
				accessLevel.DepartmentAccessLevel!.AllowedDepartments.AddRange(myUnits);
			}

			if (accessLevel.OrganizationalUnitAccessLevel?.UserOrganizationalUnits ?? false)
			{
				List<Guid> myUnits = (await (context.PersonDAORepository.GetAsync(personId, new DataQuery().AddWith("OrganizationPerson"))))!.Data[0].OrganizationPerson.Select(x => x.OrganizationalStructureId).Where(x => x.HasValue).Select(x => x.Value).ToList();
				accessLevel.OrganizationalUnitAccessLevel.AllowedOrganizationalUnits.AddRange(myUnits);
			}

			// Replaces UserGroupIds with the person's groups, subgroups included.
			if (accessLevel.SubordinateAccessLevel != null)
				accessLevel.SubordinateAccessLevel.UserGroupIds = await context.UserGroupRepository.GetAllUserGroupIdsForUser(personId, includeSubgroups: true);

			return new List<DocumentDataAccessLevel>() { accessLevel };
		}

		public Task<List<OrganizationDataAccessLevel>> GetOrganizationDataAccessLevel()
			=> this.GetAccessLevelsForUserAndManagersDeputedBy(this.GetOrganizationDataAccessLevel, OrganizationDataAccessLevel.GetAccessLevelTypes());

		/// <summary>
		/// Copies only the type parameter; no repository lookup is made.
		/// </summary>
		async Task<List<OrganizationDataAccessLevel>> GetOrganizationDataAccessLevel(Guid personId, List<DataAccessLevelParameters> parameters)
		{
			var accessLevel = new OrganizationDataAccessLevel(personId)
			{
				TypeAccessLevel = parameters.OfType<OrganizationWithTypeDataAccessLevelParams>().FirstOrDefault()
			};
			accessLevel.AccessLevel = parameters[0].AccessLevel;

			return new List<OrganizationDataAccessLevel>(1) { accessLevel };
		}

		public Task<List<IssueCommentTemplateDataAccessLevel>> GetIssueCommentTemplateDataAccessLevel()
			=> this.GetAccessLevelsForUserAndManagersDeputedBy(this.GetIssueCommentTemplateDataAccessLevel, IssueCommentTemplateDataAccessLevel.GetAccessLevelTypes());

		async Task<List<IssueCommentTemplateDataAccessLevel>> GetIssueCommentTemplateDataAccessLevel(Guid personId, List<DataAccessLevelParameters> parameters)
		{
			var accessLevel = new IssueCommentTemplateDataAccessLevel(personId)
			{
				IssueCommentTemplateAccessLevel = parameters.OfType<IssueCommentTemplateDataAccessLevelParams>().FirstOrDefault()
			};
			accessLevel.AccessLevel = parameters[0].AccessLevel;

			// Adds the ids of templates whose author is the person, creating the list first if it
			// is null.
			if (accessLevel.IssueCommentTemplateAccessLevel?.MyTeplates ?? false)
			{
				accessLevel.IssueCommentTemplateAccessLevel.AllowedTemplateIds ??= [];
				accessLevel.IssueCommentTemplateAccessLevel.AllowedTemplateIds.AddRange(await context.IssueCommentTemplateRepository.GetAllIdsByAuthorAsync(personId));
			}

			return new List<IssueCommentTemplateDataAccessLevel>() { accessLevel };
		}

		public Task<List<KnowledgeBaseDataAccessLevel>> GetKnowledgeBaseDataAccessLevel()
			=> this.GetAccessLevelsForUserAndManagersDeputedBy(this.GetKnowledgeBaseDataAccessLevel, KnowledgeBaseDataAccessLevel.GetAccessLevelTypes());

		/// <summary>
		/// Keeps the three parameters in locals, loads the relation-context set into the user
		/// parameter when present, and then builds the level.
		/// </summary>
		async Task<List<KnowledgeBaseDataAccessLevel>> GetKnowledgeBaseDataAccessLevel(Guid personId, List<DataAccessLevelParameters> parameters)
		{
			KnowledgeBaseWithCategoriesDataAccessLevelParams? kbParams = parameters.OfType<KnowledgeBaseWithCategoriesDataAccessLevelParams>().FirstOrDefault();
			KnowledgeBasePostWithStatusDataAccessLevelParams? kbPostWithStatusParams = parameters.OfType<KnowledgeBasePostWithStatusDataAccessLevelParams>().FirstOrDefault();
			KnowledgeBasePostWithUserDataAccessLevelParams? kbPostWithUserParams = parameters.OfType<KnowledgeBasePostWithUserDataAccessLevelParams>().FirstOrDefault();

			// The set is loaded once per group holding a user parameter, so deputizing for several
			// managers can trigger several loads.
			if (kbPostWithUserParams != null)
				kbPostWithUserParams.KnowledgeBasePostRelationContextSet = await context.KnowledgeBasePostRelationContextRepository.GetRequiredRelationContextSetAsync();

			List<Guid> allUserGroupForUser = [];
			// The conditional-group ids come from callingUser's identity, not from personId, so
			// levels built for deputed managers carry the caller's groups. Concrete groups without
			// a conditional group id are skipped, and without an IdentityId the list stays empty.
			if (callingUser.IdentityId.HasValue)
				allUserGroupForUser = (await context.UserConcreteGroupRepository.GetAllByUserIdentityAsync(callingUser.IdentityId.Value, null)).Data.Where(x => x.UserConditionalGroupId != null).Select(x => x.UserConditionalGroupId!.Value).ToList();

			var kbAccessLevels = new List<KnowledgeBaseDataAccessLevel>()
		{
			new KnowledgeBaseDataAccessLevel(personId)
			{
				KnowledgeBaseAccesslevel = kbParams,
				KnowledgeBasePostWithStatusAccessLevel = kbPostWithStatusParams,
				KnowledgeBasePostWithUserAccessLevel = kbPostWithUserParams,
                UserIsAgent = callingUser.UserIsAgent(),
				UserConditionalGroups = allUserGroupForUser,
				AccessLevel = parameters[0].AccessLevel
			}
		};

			return kbAccessLevels;
		}

		public Task<List<ContactDataAccessLevel>> GetContactDataAccessLevel()
			=> this.GetAccessLevelsForUserAndManagersDeputedBy(this.GetContactDataAccessLevel, ContactDataAccessLevel.GetAccessLevelTypes());

		async Task<List<ContactDataAccessLevel>> GetContactDataAccessLevel(Guid personId, List<DataAccessLevelParameters> parameters)
		{
			IEnumerable<ContactDataAccessLevelParams> accessParams = parameters.OfType<ContactDataAccessLevelParams>();

			var accessLevel = new ContactDataAccessLevel(personId)
			{
				ContactAccessLevel = accessParams.FirstOrDefault()
			};
			accessLevel.AccessLevel = parameters[0].AccessLevel;

			// Adds the organisation ids from the person's links, skipping links without one.
			if (accessLevel.ContactAccessLevel?.MyOrganizationContacts ?? false)
			{
				List<Guid> myOrganizationIds = (await (context.PersonDAORepository.GetAsync(personId, new DataQuery().AddWith("OrganizationPerson"))))!.Data[0].OrganizationPerson.Select(x => x.OrganizationId).Where(x => x.HasValue).Select(x => x.Value).ToList();
				accessLevel.ContactAccessLevel.AllowedOrganizations.AddRange(myOrganizationIds);
			}

			return new List<ContactDataAccessLevel>() { accessLevel };
		}

		public Task<List<AbsenceDataAccessLevel>> GetAbsenceDataAccessLevel()
			=> this.GetAccessLevelsForUserAndManagersDeputedBy(this.GetAbsenceDataAccessLevel, AbsenceDataAccessLevel.GetAccessLevelTypes());

		/// <summary>
		/// Both flags may be set at once. With MyAbsences and MySubordinateAbsences set and
		/// subordinates S1 and S2, AllowedPersonIds becomes [personId, S1, S2] after any configured
		/// ids.
		/// </summary>
		async Task<List<AbsenceDataAccessLevel>> GetAbsenceDataAccessLevel(Guid personId, List<DataAccessLevelParameters> parameters)
		{
			IEnumerable<AbsenceDataAccessLevelParams> accessParams = parameters.OfType<AbsenceDataAccessLevelParams>();

			var accessLevel = new AbsenceDataAccessLevel(personId)
			{
				AbsenceAccessLevel = accessParams.FirstOrDefault()
			};
			accessLevel.AccessLevel = parameters[0].AccessLevel;

			if (accessLevel.AbsenceAccessLevel?.MyAbsences ?? false)
			{
				accessLevel.AbsenceAccessLevel.AllowedPersonIds ??= [];
				accessLevel.AbsenceAccessLevel.AllowedPersonIds.Add(personId);
			}

			if (accessLevel.AbsenceAccessLevel?.MySubordinateAbsences ?? false)
			{
				accessLevel.AbsenceAccessLevel.AllowedPersonIds ??= [];
				List<Guid> subordinates = [];
				// The repository fills the list it is given, so the list has to exist before the
				// call.
				await context.OrganizationPersonRepository.GetAllSubordinateIds(personId, subordinates);
				accessLevel.AbsenceAccessLevel.AllowedPersonIds.AddRange(subordinates);
			}

			return new List<AbsenceDataAccessLevel>() { accessLevel };
		}

		public Task<List<ProtocolDataAccessLevel>> GetProtocolDataAccessLevel()
			=> this.GetAccessLevelsForUserAndManagersDeputedBy(this.GetProtocolDataAccessLevel, ProtocolDataAccessLevel.GetAccessLevelTypes());

		/// <summary>
		/// Same resolution as for absences: the person's own id and/or subordinate ids go into
		/// AllowedPersonIds.
		/// </summary>
		async Task<List<ProtocolDataAccessLevel>> GetProtocolDataAccessLevel(Guid personId, List<DataAccessLevelParameters> parameters)
		{
			IEnumerable<ProtocolDataAccessLevelParams> accessParams = parameters.OfType<ProtocolDataAccessLevelParams>();

			var accessLevel = new ProtocolDataAccessLevel(personId)
			{
				ProtocolAccessLevel = accessParams.FirstOrDefault()
			};
			accessLevel.AccessLevel = parameters[0].AccessLevel;

			if (accessLevel.ProtocolAccessLevel?.MyProtocols ?? false)
			{
				accessLevel.ProtocolAccessLevel.AllowedPersonIds ??= [];
				accessLevel.ProtocolAccessLevel.AllowedPersonIds.Add(personId);
			}

			if (accessLevel.ProtocolAccessLevel?.MySubordinateProtocols ?? false)
			{
				accessLevel.ProtocolAccessLevel.AllowedPersonIds ??= [];
				List<Guid> subordinates = [];
				await context.OrganizationPersonRepository.GetAllSubordinateIds(personId, subordinates);
				accessLevel.ProtocolAccessLevel.AllowedPersonIds.AddRange(subordinates);
			}

			return new List<ProtocolDataAccessLevel>() { accessLevel };
		}

		public Task<List<DocumentTypeDataAccessLevel>> GetDocumentTypeDataAccessLevel()
			=> this.GetAccessLevelsForUserAndManagersDeputedBy(this.GetDocumentTypeDataAccessLevel, DocumentTypeDataAccessLevel.GetAccessLevelTypes());

		/// <summary>
		/// No awaits here; the async signature only matches the acquirer delegate's Task-returning
		/// shape.
		/// </summary>
		async Task<List<DocumentTypeDataAccessLevel>> GetDocumentTypeDataAccessLevel(Guid personId, List<DataAccessLevelParameters> parameters)
		{
			IEnumerable<DocumentTypeDataAccessLevelParams> accessParams = parameters.OfType<DocumentTypeDataAccessLevelParams>();

			return
			[
				new DocumentTypeDataAccessLevel(personId)
				{
					DocumentTypeAccessLevel = accessParams.FirstOrDefault(),
					AccessLevel = parameters[0].AccessLevel
				}
			];
		}

		public Task<List<AssetTypeDataAccessLevel>> GetAssetTypeDataAccessLevel()
			=> this.GetAccessLevelsForUserAndManagersDeputedBy(this.GetAssetTypeDataAccessLevel, AssetTypeDataAccessLevel.GetAccessLevelTypes());

		async Task<List<AssetTypeDataAccessLevel>> GetAssetTypeDataAccessLevel(Guid personId, List<DataAccessLevelParameters> parameters)
		{
			IEnumerable<AssetTypeDataAccessLevelParams> accessParams = parameters.OfType<AssetTypeDataAccessLevelParams>();

			return
			[
				new AssetTypeDataAccessLevel(personId)
				{
					AssetTypeAccessLevel = accessParams.FirstOrDefault(),
					AccessLevel = parameters[0].AccessLevel
				}
			];
		}

		public Task<List<ConfigurationItemTypeDataAccessLevel>> GetConfigurationItemTypeDataAccessLevel()
			=> this.GetAccessLevelsForUserAndManagersDeputedBy(this.GetConfigurationItemTypeDataAccessLevel, ConfigurationItemTypeDataAccessLevel.GetAccessLevelTypes());

		async Task<List<ConfigurationItemTypeDataAccessLevel>> GetConfigurationItemTypeDataAccessLevel(Guid personId, List<DataAccessLevelParameters> parameters = null)
		{
			IEnumerable<ConfigurationItemTypeDataAccessLevelParams> accessParams = parameters.OfType<ConfigurationItemTypeDataAccessLevelParams>();

			return new List<ConfigurationItemTypeDataAccessLevel>(1)
		{
			new ConfigurationItemTypeDataAccessLevel(personId)
			{
				ConfigurationItemTypeAccessLevel = accessParams.FirstOrDefault(),
				AccessLevel = parameters[0].AccessLevel
			}
		};
		}

		public Task<List<PrintoutDataAccessLevel>> GetPrintoutDataAccessLevel()
			=> this.GetAccessLevelsForUserAndManagersDeputedBy(this.GetPrintoutDataAccessLevel, PrintoutDataAccessLevel.GetAccessLevelTypes());

		async Task<List<PrintoutDataAccessLevel>> GetPrintoutDataAccessLevel(Guid personId, List<DataAccessLevelParameters> parameters)
		{
			IEnumerable<PrintoutDataAccessLevelParams> accessParams = parameters.OfType<PrintoutDataAccessLevelParams>();

			return new List<PrintoutDataAccessLevel>(1)
			{
				new PrintoutDataAccessLevel(personId)
				{
					PrintoutAccessLevel = accessParams.FirstOrDefault(),
					AccessLevel = parameters[0].AccessLevel
				}
			};
		}


		/// <summary>
		/// The module is captured in a lambda so that the three-argument builder fits the
		/// two-argument acquirer delegate.
		/// </summary>
		public Task<List<MenuCustomActionDataAccessLevel>> GetMenuCustomActionDataAccessLevel(MHModule module)
			=> this.GetAccessLevelsForUserAndManagersDeputedBy((personId, levels) => this.GetMenuCustomActionDataAccessLevel(module, personId, levels), MenuCustomActionDataAccessLevel.GetAccessLevelTypes());

		/// <summary>
		/// Keeps the level only when its parameter's Module equals the requested module. A missing
		/// parameter gives a null module, so the list comes back empty and nothing is added for
		/// that group.
		/// </summary>
		async Task<List<MenuCustomActionDataAccessLevel>> GetMenuCustomActionDataAccessLevel(MHModule module, Guid personId, List<DataAccessLevelParameters> parameters)
		{
			IEnumerable<MenuCustomActionDataAccessLevelParams> accessParams = parameters.OfType<MenuCustomActionDataAccessLevelParams>();

			return new List<MenuCustomActionDataAccessLevel>(1)
			{
				new MenuCustomActionDataAccessLevel(personId)
				{
					MenuCustomActionAccessLevel = accessParams.FirstOrDefault(),
					AccessLevel = parameters[0].AccessLevel
				}
			}.Where(x => x.MenuCustomActionAccessLevel?.Module == module).ToList();
		}

		public Task<List<OrganizationTypeDataAccessLevel>> GetOrganizationTypeDataAccessLevel()
			=> this.GetAccessLevelsForUserAndManagersDeputedBy(this.GetOrganizationTypeDataAccessLevel, OrganizationTypeDataAccessLevel.GetAccessLevelTypes());

		async Task<List<OrganizationTypeDataAccessLevel>> GetOrganizationTypeDataAccessLevel(Guid personId, List<DataAccessLevelParameters> parameters)
		{
			IEnumerable<OrganizationTypeDataAccessLevelParams> accessParams = parameters.OfType<OrganizationTypeDataAccessLevelParams>();

			return new List<OrganizationTypeDataAccessLevel>(1)
		{
			new OrganizationTypeDataAccessLevel(personId)
			{
				OrganizationTypeAccessLevel = accessParams.FirstOrDefault(),
				AccessLevel = parameters[0].AccessLevel
			}
		};
		}

		 

		public Task<List<OrganizationalStructureDataAccessLevel>> GetOrganizationalStructureDataAccessLevel(bool forSelection = false)
		{
			if (forSelection)
				this.validAccesslevels.Add(AccessLevel.Selection);
			return this.GetAccessLevelsForUserAndManagersDeputedBy(this.GetOrganizationalStructureDataAccessLevel, OrganizationalStructureDataAccessLevel.GetAccessLevelTypes());
		}

		/// <summary>
		/// Adds own units and all their descendants, then runs hierarchy expansion and
		/// deduplication. The parameter object itself becomes the level's DataAccessLevel and may
		/// be null.
		/// </summary>
		async Task<List<OrganizationalStructureDataAccessLevel>> GetOrganizationalStructureDataAccessLevel(Guid personId, List<DataAccessLevelParameters> parameters)
		{
			IEnumerable<OrganizationalStructureDataAccessLevelParams> accessParams = parameters.OfType<OrganizationalStructureDataAccessLevelParams>();
			OrganizationalStructureDataAccessLevelParams? accessLevel = accessParams.FirstOrDefault();

			if (accessLevel?.MyOrganizationalUnits ?? false)
				foreach (Guid id in await context.OrganizationPersonRepository.GetAllPersonOrganizationalUnitIds(personId))
				{
					// Each own unit is added before its descendants. With own units A, whose child
					// is B, and B, the list holds A, B, B until
					// FillAllowedOrganizationalUnitsAsync removes the copy.
					List<Guid> children = await context.OrganizationalStructuresRepository.GetAllByParentIdRecursive(id);
					accessLevel.AllowedOrganizationalUnits.Add(id);
					accessLevel.AllowedOrganizationalUnits.AddRange(children);
				}

			if(accessLevel is not null)
				await this.FillAllowedOrganizationalUnitsAsync(accessLevel, personId);

			return new List<OrganizationalStructureDataAccessLevel>(1)
		{
			new OrganizationalStructureDataAccessLevel(personId)
			{
				DataAccessLevel = accessLevel,
				AccessLevel = parameters[0].AccessLevel
			}
		};
		}




		public Task<List<LocationStructureDataAccessLevel>> GetLocationStructureDataAccessLevel(bool forSelection = false)
		{
			if (forSelection)
				this.validAccesslevels.Add(AccessLevel.Selection);
			return this.GetAccessLevelsForUserAndManagersDeputedBy(this.GetLocationStructureDataAccessLevel, LocationStructureDataAccessLevel.GetAccessLevelTypes());
		}

		/// <summary>
		/// Same pattern for location units, but duplicates are removed inline because no
		/// hierarchy-level step runs for location structures here.
		/// </summary>
		async Task<List<LocationStructureDataAccessLevel>> GetLocationStructureDataAccessLevel(Guid personId, List<DataAccessLevelParameters> parameters)
		{
			IEnumerable<LocationStructureDataAccessLevelParams> accessParams = parameters.OfType<LocationStructureDataAccessLevelParams>();
			LocationStructureDataAccessLevelParams? accessLevel = accessParams.FirstOrDefault();

			if (accessLevel?.MyLocationlUnits ?? false)
				foreach (Guid id in await context.OrganizationPersonRepository.GetAllPersonLocationUnitIds(personId))
				{
					List<Guid> children = await context.LocationStructureRepository.GetAllByParentIdRecursive(id);
					accessLevel.AllowedLocationlUnits.Add(id);
					accessLevel.AllowedLocationlUnits.AddRange(children);
				}

			// A null list becomes empty, and duplicates from overlapping subtrees are removed.
			accessLevel.AllowedLocationlUnits = accessLevel.AllowedLocationlUnits?.Distinct().ToList() ?? new();

			return new List<LocationStructureDataAccessLevel>(1)
		{
			new LocationStructureDataAccessLevel(personId)
			{
				DataAccessLevel = accessLevel,
				AccessLevel = parameters[0].AccessLevel
			}
		};
		}


		public Task<List<UserGroupDataAccessLevel>> GetUserGroupDataAccessLevel()
			=> this.GetAccessLevelsForUserAndManagersDeputedBy(this.GetUserGroupDataAccessLevel, UserGroupDataAccessLevel.GetAccessLevelTypes());

		/// <summary>
		/// userGroupParams is passed through unchanged. Only the organisational-unit parameters are
		/// resolved into ids.
		/// </summary>
		async Task<List<UserGroupDataAccessLevel>> GetUserGroupDataAccessLevel(Guid personId, List<DataAccessLevelParameters>? parameters = null)
		{
			UserGroupDataAccessLevelParams? userGroupParams = parameters.OfType<UserGroupDataAccessLevelParams>().FirstOrDefault();
			UserGroupFromOrganizationalUnitDataAccessLevelParams? organizationalUnitParams = parameters.OfType<UserGroupFromOrganizationalUnitDataAccessLevelParams>().FirstOrDefault();

			// Own units and their descendants go into the organisational-unit parameter, followed
			// by hierarchy expansion and deduplication.
			if (organizationalUnitParams?.MyOrganizationalUnits ?? false)
				foreach (Guid id in await context.OrganizationPersonRepository.GetAllPersonOrganizationalUnitIds(personId))
				{
					List<Guid> children = await context.OrganizationalStructuresRepository.GetAllByParentIdRecursive(id);
					organizationalUnitParams.AllowedOrganizationalUnits.Add(id);
					organizationalUnitParams.AllowedOrganizationalUnits.AddRange(children);
				}

			if (organizationalUnitParams is not null)
				await this.FillAllowedOrganizationalUnitsAsync(organizationalUnitParams, personId);

			var userGroupAccessLevels = new List<UserGroupDataAccessLevel>(1)
		{
			new UserGroupDataAccessLevel(personId)
			{
				UserGroupAccessLevel = userGroupParams,
				UserGroupFromOrganizationalUnitAccessLevel = organizationalUnitParams,
				AccessLevel = parameters[0].AccessLevel
			}
		};

			return userGroupAccessLevels;
		}

		public Task<List<IssueCategoryDataAccessLevel>> GetIssueCategoryDataAccessLevel()
			=> this.GetAccessLevelsForUserAndManagersDeputedBy(this.GetIssueCategoryDataAccessLevel, IssueCategoryDataAccessLevel.GetAccessLevelTypes());

		public Task<List<ServiceCategoryDataAccessLevel>> GetServiceCategoryDataAccessLevel()
			=> this.GetAccessLevelsForUserAndManagersDeputedBy(this.GetServiceCategoryDataAccessLevel, ServiceCategoryDataAccessLevel.GetAccessLevelTypes());

		/// <summary>
		/// Type-only builder: copies the category parameter and the group's access level without
		/// any lookup.
		/// </summary>
		async Task<List<IssueCategoryDataAccessLevel>> GetIssueCategoryDataAccessLevel(Guid personId, List<DataAccessLevelParameters>? parameters = null)
		{
			return new List<IssueCategoryDataAccessLevel>(1)
		{
			new IssueCategoryDataAccessLevel(personId)
			{
				IssueCategoryAccessLevel = parameters.OfType<IssueCategoryDataAccessLevelParams>().FirstOrDefault(),
				AccessLevel = parameters[0].AccessLevel
			}
		};
		}

		async Task<List<ServiceCategoryDataAccessLevel>> GetServiceCategoryDataAccessLevel(Guid personId, List<DataAccessLevelParameters>? parameters = null)
		{
			return new List<ServiceCategoryDataAccessLevel>(1)
		{
			new ServiceCategoryDataAccessLevel(personId)
			{
				ServiceCategoryAccessLevel = parameters.OfType<ServiceCategoryDataAccessLevelParams>().FirstOrDefault(),
				AccessLevel = parameters[0].AccessLevel
			}
		};
		}

		public Task<List<ReportDataAccessLevel>> GetReportDataAccessLevel()
			=> this.GetAccessLevelsForUserAndManagersDeputedBy(this.GetReportDataAccessLevel, ReportDataAccessLevel.GetAccessLevelTypes());

		/// <summary>
		/// Resolves the author's organisational units with the no-tracking person read, then
		/// applies hierarchy expansion and deduplication.
		/// </summary>
		async Task<List<ReportDataAccessLevel>> GetReportDataAccessLevel(Guid personId, List<DataAccessLevelParameters>? parameters = null)
		{
			var reportAccessLevel = new ReportDataAccessLevel(personId)
			{
				ReportAccesslevel = parameters.OfType<ReportDataAccessLevelParams>().FirstOrDefault(),
				ReportWithAuthorOrganizationalUnitDataAccessLevel = parameters.OfType<ReportWithAuthorOrganizationalUnitDataAccessLevelParams>().FirstOrDefault(),
				ReportWithUserDataAccessLevel = parameters.OfType<ReportWithUserDataAccessLevelParams>().FirstOrDefault()
			};
			reportAccessLevel.AccessLevel = parameters[0].AccessLevel;

			if (reportAccessLevel.ReportWithAuthorOrganizationalUnitDataAccessLevel?.MyOrganizationalUnits ?? false)
			{
				List<Guid> myUnits = (await context.PersonDAORepository.GetAsNoTrackingAsync(personId, new DataQuery().AddWith("UserGroupMember").AddWith("OrganizationPerson")))!.Data[0].OrganizationPerson.Select(x => x.OrganizationalStructureId).Where(x => x.HasValue).Select(x => x.Value).ToList();
				reportAccessLevel.ReportWithAuthorOrganizationalUnitDataAccessLevel.AllowedOrganizationalUnits.AddRange(myUnits);
			}

			if (reportAccessLevel.ReportWithAuthorOrganizationalUnitDataAccessLevel != null)
				await this.FillAllowedOrganizationalUnitsAsync(reportAccessLevel.ReportWithAuthorOrganizationalUnitDataAccessLevel, personId);

			var reportAccessLevels = new List<ReportDataAccessLevel>(1)
		{
			reportAccessLevel
		};

			return reportAccessLevels;
		}

		/// <summary>
		/// Generic path for levels that carry a single BasicDataAccessLevelParameters subtype.
		/// </summary>
		public Task<List<DomainControllerDataAccessLevel>> GetDomainControllerDataAccessLevel()
			=> this.GetBasicDataAccessLevel<DomainControllerDataAccessLevel, DomainControllerDataAccessLevelParams>(DomainControllerDataAccessLevel.GetAccessLevelTypes());

		public Task<List<DatabaseConnectionDataAccessLevel>> GetDatabaseConnectionDataAccessLevel()
			=> this.GetBasicDataAccessLevel<DatabaseConnectionDataAccessLevel, DatabaseConnectionDataAccessLevelParams>(DatabaseConnectionDataAccessLevel.GetAccessLevelTypes());

		public Task<List<NetworkDefinitionDataAccessLevel>> GetNetworkDefinitionDataAccessLevel()
			=> this.GetBasicDataAccessLevel<NetworkDefinitionDataAccessLevel, NetworkDefinitionDataAccessLevelParams>(NetworkDefinitionDataAccessLevel.GetAccessLevelTypes());

		public Task<List<WidgetDefinitionDataAccessLevel>> GetWidgetDefinitionDataAccessLevel()
			=> this.GetBasicDataAccessLevel<WidgetDefinitionDataAccessLevel, WidgetDefinitionDataAccessLevelParams>(WidgetDefinitionDataAccessLevel.GetAccessLevelTypes());

		public Task<List<AbsenceTypeDataAccessLevel>> GetAbsenceTypeDataAccessLevel(bool forSelection = false)
		{
			if (forSelection)
				this.validAccesslevels.Add(AccessLevel.Selection);
			return this.GetBasicDataAccessLevel<AbsenceTypeDataAccessLevel, AbsenceTypeDataAccessLevelParams>(AbsenceTypeDataAccessLevel.GetAccessLevelTypes());
		}

		/// <summary>
		/// The type arguments pick the level class and the parameter subtype, and the lambda adapts
		/// the generic builder to the acquirer delegate.
		/// </summary>
		Task<List<TAccessLevel>> GetBasicDataAccessLevel<TAccessLevel, TParam>(List<DataAccessLevelType> accessLevelTypes) where TAccessLevel : BasicDataAccessLevel, new() where TParam : BasicDataAccessLevelParameters, new()
			=> this.GetAccessLevelsForUserAndManagersDeputedBy((personId, parameters) => this.GetBasicDataAccessLevel<TAccessLevel, TParam>(personId, parameters), accessLevelTypes);

		/// <summary>
		/// The new() constraint creates the level without a person-id constructor, so UserId is set
		/// as a property. OfType&lt;TParam&gt; picks the first parameter of the requested subtype,
		/// or null if there is none.
		/// </summary>
		async Task<List<TAccessLevel>> GetBasicDataAccessLevel<TAccessLevel, TParam>(Guid personId, List<DataAccessLevelParameters>? parameters) where TAccessLevel : BasicDataAccessLevel, new() where TParam : BasicDataAccessLevelParameters, new()
		{
			var accessLevels = new List<TAccessLevel>()
		{
			new TAccessLevel()
			{
				UserId = personId,
				BasicParameters = parameters.OfType<TParam>().FirstOrDefault(),
				AccessLevel = parameters[0].AccessLevel
			}
		};

			return accessLevels;
		}

		/// <summary>
		/// Loads every conditional group with its condition definitions and data-access levels, and
		/// keeps those whose conditions hold for the given caller service, which need not be this
		/// instance's callingUser.
		/// </summary>
		public async Task<List<UserConditionalGroup>> GetMetUserConditionalGroups(ICallingUserService callingUserService)
		{
			DataQuery query = new DataQuery()
				.AddWith("ConditionDefinitions")
				.AddWith("DataAccessLevels");
			return (await context.UserConditionalGroupRepository.GetAllAsync(query))!.Data
				.Where(x => ConditionalGroupSatisfied(x, callingUserService))
				.ToList();
		}

		/// <summary>
		/// Finds persons who meet at least one of the given conditional groups. Each person with an
		/// identity is checked against the groups by impersonating that identity, so the work grows
		/// with persons times groups times conditions.
		/// </summary>
		public async Task<List<Person>> GetUsersFromGroups(List<Guid> groupIds)
		{
			var withRelatedObjects = new DataQuery()
				.AddWith("ConditionDefinitions")
				.AddWith("DataAccessLevels");


			// Persons whose UserIdentity collection is null or empty are left out before the loop.
			List<Person> allPersons = (await context.PersonDAORepository.GetAllAsync(new DataQuery().AddWith("UserIdentity"))).Data
				.Where(x => x.UserIdentity?.Any() ?? false)
				.ToList();

			var eligiblePersons = new List<Person>();
			// Groups are loaded by id together with their conditions; ids that match no group just
			// give fewer groups to check.
			var groups = (await context.UserConditionalGroupRepository.GetAsync(groupIds, withRelatedObjects)).Data;

			foreach (Person person in allPersons)
			{
				// Only the first identity of each person is checked, reloaded with its
				// permissions; Data[0] requires the identity to be found.
				UserIdentity userIdentity = (await context.UserIdentityRepository.GetWithPermissionsAsync(person.UserIdentity.FirstOrDefault().Id)).Data[0];
				// Wraps the identity as a caller service so that the condition checks treat it as
				// the caller.
				var impersonatedCallingUserService = new ImpersonationCallingUserService(null, userIdentity);

				foreach (UserConditionalGroup group in groups)
				{
					bool groupSelected = ConditionalGroupSatisfied(group, impersonatedCallingUserService);
					if (groupSelected)
					{
						// break stops at the first group that holds, so each person is added at
						// most once.
						eligiblePersons.Add(person);
						break;
					}
				}
			}

			return eligiblePersons;
		}
		/// <summary>
		/// Returns a map from user id to parameters for personId and each additional person.
		/// Additional persons are queried by person id, and personId's own grants by identity id.
		/// Each list is filtered to the levels in validAccesslevels and converted with
		/// FromDataAccessLevel, and grants that convert to null are dropped.
		/// </summary>
		async Task<Dictionary<Guid, List<DataAccessLevelParameters>>> GetGrantedDataAccessLevelsParameters(Guid personId, Guid identityId, List<Guid> additionalPersonIds, List<DataAccessLevelType> accessLevelTypeFilter)
		{
			Dictionary<Guid, List<UserConcreteDataAccessLevel>> grantedAdditionalUserDataAccessLevels = await context.UserConcreteDataAccessLevelRepository.GetAllByUsersAsNoTrackingAsync(additionalPersonIds, accessLevelTypeFilter, new DataQuery().AddWith("UserIdentity"));
			DataAccessResult<UserConcreteDataAccessLevel> personGrantedDataAccessLevels = await context.UserConcreteDataAccessLevelRepository.GetAllByUserIdentityAsync(identityId, accessLevelTypeFilter, new DataQuery().AddWith("UserIdentity"));

			// Dictionary.Add throws ArgumentException when personId is already a key, which
			// happens if it appears among additionalPersonIds.
			grantedAdditionalUserDataAccessLevels.Add(personId, personGrantedDataAccessLevels.Data);

			// A person with Read, Write and Selection grants keeps Read and Write here, unless a
			// forSelection getter has added Selection to this instance.
			return grantedAdditionalUserDataAccessLevels.ToDictionary(x => x.Key, x => x.Value.Where(a => validAccesslevels.Contains(a.AccessLevel)).Select(DataAccessLevelParameters.FromDataAccessLevel).Where(b => b is not null).ToList()!);
		}

		/// <summary>
		/// An empty condition list counts as not met. In And mode every condition must hold, and
		/// the check stops at the first false; any other mode needs one true and stops there. A new
		/// SubjectConditionFactory builds each condition checker with this context and the given
		/// caller service.
		/// </summary>
		bool ConditionalGroupSatisfied(UserConditionalGroup group, ICallingUserService callingUserService)
		{
			if (group.ConditionDefinitions?.Count == 0)
				return false;

			if (group.CheckMode == UserConditionalGroupCheckMode.And)
				return group.ConditionDefinitions.All(condition => new SubjectConditionFactory().Create(condition, context, callingUserService).CheckCondition());
			else
				return group.ConditionDefinitions.Any(condition => new SubjectConditionFactory().Create(condition, context, callingUserService).CheckCondition());

		}


		public Task<List<WorkLogDataAccessLevel>> GetWorkLogDataAccessLevel()
			=> this.GetAccessLevelsForUserAndManagersDeputedBy(this.GetWorkLogDataAccessLevel, WorkLogDataAccessLevel.GetAccessLevelTypes());

		/// <summary>
		/// Reads the person once up front. Own id, subordinate ids and own organisational units
		/// fill the author parameters, the user-group parameter is copied as is, and no hierarchy
		/// expansion follows.
		/// </summary>
		async Task<List<WorkLogDataAccessLevel>> GetWorkLogDataAccessLevel(Guid personId, List<DataAccessLevelParameters> parameters)
		{
			DataAccessResult<Person> user = (await context.PersonDAORepository.GetAsNoTrackingAsync(personId, new DataQuery().AddWith("UserGroupMember").AddWith("OrganizationPerson")));

			var accessLevel = new WorkLogDataAccessLevel(personId)
			{
				WorkLogWithAuthorDataAccess = parameters.OfType<WorkLogDataAccessLevelParams>().FirstOrDefault(),
				WorkLogWithAuthorInUserGroupDataAccess = parameters.OfType<WorkLogWithAuthorInUserGroupDataAccessLevelParams>().FirstOrDefault(),
				WorkLogWithAuthorOrganizationalUnitDataAccess = parameters.OfType<WorkLogWithAuthorOrganizationalUnitDataAccessLevelParams>().FirstOrDefault()
			};
			accessLevel.AccessLevel = parameters[0].AccessLevel;

			if (accessLevel.WorkLogWithAuthorDataAccess?.MyWorkLogs ?? false)
			{
				accessLevel.WorkLogWithAuthorDataAccess.AllowedPersonIds ??= new List<Guid>();
				accessLevel.WorkLogWithAuthorDataAccess.AllowedPersonIds.Add(personId);
			}

			// Subordinate ids are added after the person's own id when both flags are set.
			if (accessLevel.WorkLogWithAuthorDataAccess?.MySubordinateWorkLogs ?? false)
			{
				accessLevel.WorkLogWithAuthorDataAccess.AllowedPersonIds ??= new List<Guid>();
				List<Guid> subordinates = new List<Guid>();
				await context.OrganizationPersonRepository.GetAllSubordinateIds(personId, subordinates);
				accessLevel.WorkLogWithAuthorDataAccess.AllowedPersonIds.AddRange(subordinates);
			}

			if (accessLevel.WorkLogWithAuthorOrganizationalUnitDataAccess?.MyOrganizationalUnits ?? false)
			{
				List<Guid> myUnits = user!.Data[0].OrganizationPerson.Select(x => x.OrganizationalStructureId).Where(x => x.HasValue).Select(x => x.Value).ToList();
				accessLevel.WorkLogWithAuthorOrganizationalUnitDataAccess.AllowedOrganizationalUnits.AddRange(myUnits);
			}

			return [accessLevel];
		}


		public Task<List<RuleDefinitionDataAccessLevel>> GetRuleDefinitionDataAccessLevel()
			=> this.GetAccessLevelsForUserAndManagersDeputedBy(this.GetRuleDefinitionDataAccessLevel, RuleDefinitionDataAccessLevel.GetAccessLevelTypes());

		/// <summary>
		/// Copies only the rule-definition parameter and the group's access level.
		/// </summary>
		async Task<List<RuleDefinitionDataAccessLevel>> GetRuleDefinitionDataAccessLevel(Guid personId, List<DataAccessLevelParameters> parameters)
		{
			var accessLevel = new RuleDefinitionDataAccessLevel(personId)
			{
				RuleDefinitionDataAccess = parameters.OfType<RuleDefinitionDataAccessLevelParams>().FirstOrDefault(),
		};
			accessLevel.AccessLevel = parameters[0].AccessLevel;

			return new List<RuleDefinitionDataAccessLevel>() { accessLevel };
		}

		public Task<List<CRUContractDataAccessLevel>> GetCRUContractDefinitionDataAccessLevel()
			=> this.GetAccessLevelsForUserAndManagersDeputedBy(this.GetCRUContractDefinitionDataAccessLevel, CRUContractDataAccessLevel.GetAccessLevelTypes());

		/// <summary>
		/// Each of the three flags does its own person read. Department and location strings skip
		/// nulls, and organisational-unit ids skip links without one.
		/// </summary>
		async Task<List<CRUContractDataAccessLevel>> GetCRUContractDefinitionDataAccessLevel(Guid personId, List<DataAccessLevelParameters> parameters)
		{
			var accessLevel = new CRUContractDataAccessLevel(personId)
			{
				DepartmentAccessLevel = parameters.OfType<CRUContractWithDepartmentDataAccessLevelParams>().FirstOrDefault(),
				LocationDataAccessLevel = parameters.OfType<CRUContractWithLocationDataAccessLevelParams>().FirstOrDefault(),
				OrganizationalUnitAccessLevel = parameters.OfType<CRUContractWithOrganizationalUnitDataAccessLevelParams>().FirstOrDefault()
			};
			accessLevel.AccessLevel = parameters[0].AccessLevel;

			if (accessLevel.DepartmentAccessLevel?.UserDepartments ?? false)
			{
				List<string> myUnits = (await (context.PersonDAORepository.GetAsync(personId, new DataQuery().AddWith("OrganizationPerson"))))!.Data[0].OrganizationPerson.Select(x => x.Department).Where(x => x != null).ToList();
				accessLevel.DepartmentAccessLevel!.AllowedDepartments.AddRange(myUnits);
			}

			if (accessLevel.LocationDataAccessLevel?.UserLocations ?? false)
			{
				List<string> myUnits = (await (context.PersonDAORepository.GetAsync(personId, new DataQuery().AddWith("OrganizationPerson"))))!.Data[0].OrganizationPerson.Select(x => x.Location).Where(x => x != null).ToList();
				accessLevel.LocationDataAccessLevel!.AllowedLocations.AddRange(myUnits);
			}

			if (accessLevel.OrganizationalUnitAccessLevel?.UserOrganizationalUnits ?? false)
			{
				List<Guid> myUnits = (await (context.PersonDAORepository.GetAsync(personId, new DataQuery().AddWith("OrganizationPerson"))))!.Data[0].OrganizationPerson.Select(x => x.OrganizationalStructureId).Where(x => x.HasValue).Select(x => x.Value).ToList();
				accessLevel.OrganizationalUnitAccessLevel.AllowedOrganizationalUnits.AddRange(myUnits);
			}

			return new List<CRUContractDataAccessLevel>() { accessLevel };
		}

		public Task<List<DesktopAgentDataAccessLevel>> GetDesktopAgetDataAccessLevel()
			=> this.GetAccessLevelsForUserAndManagersDeputedBy(this.GetDesktopAgetDataAccessLevel, DesktopAgentDataAccessLevel.GetAccessLevelTypes());

		/// <summary>
		/// Only the organisational-unit flag is resolved; no hierarchy expansion or deduplication
		/// follows.
		/// </summary>
		async Task<List<DesktopAgentDataAccessLevel>> GetDesktopAgetDataAccessLevel(Guid personId, List<DataAccessLevelParameters> parameters)
		{
			var accessLevel = new DesktopAgentDataAccessLevel(personId)
			{
				OrganizationalUnitAccessLevel = parameters.OfType<DesktopAgentWithOrganizationalUnitDataAccessLevelParams>().FirstOrDefault()
			};
			accessLevel.AccessLevel = parameters[0].AccessLevel;

			if (accessLevel.OrganizationalUnitAccessLevel?.UserOrganizationalUnits ?? false)
			{
				List<Guid> myUnits = (await (context.PersonDAORepository.GetAsync(personId, new DataQuery().AddWith("OrganizationPerson"))))!.Data[0].OrganizationPerson.Select(x => x.OrganizationalStructureId).Where(x => x.HasValue).Select(x => x.Value).ToList();
				accessLevel.OrganizationalUnitAccessLevel.AllowedOrganizationalUnits.AddRange(myUnits);
			}

			return new List<DesktopAgentDataAccessLevel>() { accessLevel };
		}

		/// <summary>
		/// Fills the AllowedOrganizationalUnits of the target with the selected OrganizationalStructureHierarchyLevel of all OrganizationalStructures of the personid.
		/// </summary>
		async Task FillAllowedOrganizationalUnitsAsync(IOrganizationalUnitHierarchyControllable target, Guid personId)
		{
			// A null target is ignored, so callers can pass an optional parameter directly.
			if (target is null)
				return;
			// Expansion happens only when UseOrganizationalUnitHierarchyLevel is set. For each of
			// the person's units, GetOrgUnitsFromLevelDownAsync receives that unit and the
			// configured OrganizationalUnitHierarchyLevel, and its result is appended.
			if (target.UseOrganizationalUnitHierarchyLevel)
				foreach (Guid id in await context.OrganizationPersonRepository.GetAllPersonOrganizationalUnitIds(personId))
				{
					List<Guid> units = await context.OrganizationalStructuresRepository.GetOrgUnitsFromLevelDownAsync(id, target.OrganizationalUnitHierarchyLevel);
					target.AllowedOrganizationalUnits.AddRange(units);
				}
			// This runs whatever the flag, so every non-null target leaves with each id once, and
			// a null list becomes empty; for example, [U1, U2, U1] becomes U1 and U2.
			target.AllowedOrganizationalUnits = target.AllowedOrganizationalUnits?.Distinct().ToList() ?? [];
		}
	}
}
