#region Usings

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using AutoMapper.QueryableExtensions;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.Core.Person.Queries;
using System.Linq.Expressions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Shared;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Pelbefen.Domain.Entities.Users;
using System.Net.Mail;

#endregion

namespace Pelbefen.DataAccess.Core.Repositories
{
	public partial class PersonDAORepository : CRUDDAORepository<Pelbefen.Domain.Entities.Users.Person, PersonEF>
	{
		// Prepares the bulk disable/enable for Persons that are SuperAdmins
		// 1. Fetches the "System Basic Settings" configuration.
		// 2. Fetches all Persons linked to SuperAdmin access levels via AccessRole enum
		//    and returns them in a single PersonBulkDisableRequestResult (id, displayValue, permanentAccount).
		public async Task<PersonBulkDisableRequestResult> RequestSuperAdminDisableConfigChangeAsync()
		{
			// Returns null when the "System Basic Settings" item is missing, so callers must
			// handle a null result as "nothing to change".
			return await ExecuteAsync(async () =>
			{
				// 1) Get the Config Item by System Code "SystemBasicSettings"
				var basicSettings = await GetConfigItemBySystemCodeAsync(ConfigItemSystemCode.SystemBasicSettings);
				if (basicSettings == null) return null;

				// Fetch ALL SuperAdmin persons
				var query = GetSuperAdminPersonQuery();

				// The count and the item list run as two separate queries, so a change between
				// them can make TotalRecords differ from Items.Count.
				var totalRecords = await query.CountAsync();

				var items = await query
					.Select(x => new PersonBulkDisableItem
					{
						Id = x.Id,
						DisplayValue = x.DisplayValue,
						PermanentAccount = x.PermanentAccount
					})
					.ToListAsync();

				return new PersonBulkDisableRequestResult
				{
					Items = items,
					TotalRecords = totalRecords
				};
			});
		}

		public async Task<int> RequestTotalSuperAdminCountAsync()
		{
			return await ExecuteAsync(async () =>
			{
				var query = GetSuperAdminPersonQuery();
				var totalRecords = await query.CountAsync();
				return totalRecords;
			});
		}

		/// <summary>
		/// Returns enabled, non-permanent super admins, and an empty list rather than null when the
		/// query fails.
		/// </summary>
		public async Task<List<PersonEF>> RequestValidSuperAdminsAsync()
		{
			var results = await ExecuteAsync(
			() => GetSuperAdminPersonQuery()
					.Where(p => !p.Disabled) // Only enabled users
					.Where(p => !p.PermanentAccount) //  Skip permanent accounts
					.ToListAsync());
			return results.IsSuccess ? results.Data ?? [] : [];
		}

		/// <summary>
		/// Every step is an ExecuteUpdateAsync, which writes straight to the database and bypasses
		/// the change tracker, so tracked entities in this context keep their old values
		/// afterwards.
		/// </summary>
		public async Task BulkDisableSuperAdminAsync(bool disable)
		{
			// Issues bulk UPDATE commands directly through EF queries.
			await ExecuteAsync(async () =>
			{
				var superAdminQuery = GetSuperAdminPersonQuery();
				
				// Step 1 changes the Disabled flag only for non-permanent super admins.
				await superAdminQuery
					.Where(x => x.PermanentAccount == false)
					.ExecuteUpdateAsync(s => s.SetProperty(x => x.Disabled, disable));

				// This stays a query and is sent as a subquery; it is not filtered by
				// PermanentAccount, so the user rows of permanent super admins are updated too.
				var superAdminPersonIds = superAdminQuery
					.Select(x => x.Id);

				// Step 2 mirrors the flag onto the linked user rows and clears DisabledDate in
				// both directions.
				await _context.Set<UserToPersonEF>()
					.Where(utp => superAdminPersonIds.Contains(utp.PersonId))
					.ExecuteUpdateAsync(s => s
						.SetProperty(x => x.User!.Disabled, disable)
						.SetProperty(x => x.User!.DisabledDate, (DateTime?)null));

				// Step 3 covers super admins that have at least one user with a login, again
				// without the PermanentAccount filter.
				var superAdminsWithLogins = superAdminQuery
					.Where(p => p.UserToPerson.Any(utp => utp.UserRelation.Login != null));

				// The display value is rebuilt from the name and logins, for example "First Last
				// (login)", or "First Last (-)" when UserLogins is null.
				await _context.Person
					.Where(p => superAdminsWithLogins.Contains(p))
					.ExecuteUpdateAsync(x => x
						.SetProperty(p => p.Disabled, disable)
						.SetProperty(p => p.DisabledDate, (DateTime?)null)
						.SetProperty(p => p.DisplayValue, p => p.FirstName + " " + p.LastName + " (" + (p.UserLogins ?? "-") + ")"));

				// Step 4 sets the access control settings item to the opposite state: disabling
				// super admins enables access control and enabling them disables it.
				await _context.ConfigurationItem
					.Where(x => x.ConfigurationItemSystemCode == ConfigItemSystemCode.AccessControlSettings)
					.ExecuteUpdateAsync(x => x.SetProperty(c => c.Disabled, !disable));
			});
		}
		/// <summary>
		/// Returns only enabled, non-permanent people matching the filter, and an empty list on
		/// failure.
		/// </summary>
		public async Task<List<Person>> RequestPersonsAsync(PersonFindRequest personRequest)
		{
			var results = await ExecuteAsync(async () =>
			{
				var predicateExpression = BuildFindPersonExpression(personRequest);

				return await _context.Person
					.AsNoTracking()
					.Where(predicateExpression)
					.Where(x => x.PermanentAccount == false && x.Disabled == false)
					.Select(x => new Person
					{
						Id = x.Id,
						FirstName = x.FirstName,
						LastName = x.LastName,
						EmailAddress = x.EmailAddress,
						JiraAccountId = x.JiraAccountId,
						OxPersonId = x.OxPersonId,
						UserIdentity = x.UserIdentity.Select(ui => new UserIdentity
						{
							Id = ui.Id
						}).ToList(),
					})
					.ToListAsync();
			});

			return results.IsSuccess ? results.Data ?? [] : [];
		}

		/// <summary>
		/// Loads only the organisation assignments valid on assignmentTargetDate: both ends are
		/// inclusive and a null ToDate means open-ended.
		/// </summary>
		public async Task<Person?> RequestPersonNewAndAssignmentsAsync(PersonFindRequest personRequest, DateTime assignmentTargetDate)
		{
			var results = await ExecuteAsync(() => _context.Person
				.AsNoTracking()
				.Where(BuildFindPersonExpression(personRequest))
				.Select(x => new Domain.Entities.Users.Person
				{
					Id = x.Id,
					RowVersion = x.RowVersion,
					UserIdentity = x.UserIdentity.Select(ui => new UserIdentity
					{
						Id = ui.Id
					}).ToList(),
					OrganizationPersons = x.OrganizationPersons
					.Where(op => op.FromDate <= assignmentTargetDate && (op.ToDate == null || op.ToDate >= assignmentTargetDate))
					.Select(op => new OrganizationPerson
					{
						Id = op.Id,
						OrganizationId = op.OrganizationId,
						Organization = op.Organization != null ? new Organization
						{
							Id = op.Organization.Id,
							ShortCode = op.Organization.ShortCode,
							NameLocalized = op.Organization.OrganizationLocalized.Where(l => l.LanguageCode == personRequest.IssueLanguage).Select(l => new OrganizationLocalized
							{
								Id = l.Id,
								LanguageCode = l.LanguageCode,
								Name = l.Name
							}).FirstOrDefault()
						} : null
					}).ToList(),
				})
				.SingleOrDefaultAsync());

			Person? result = null;

			if (results.IsSuccess)
			{
				result = results.Data;
			}

			return result;
		}

		/// <summary>
		/// Loads a person with their super-admin entries and the role system codes, cast to
		/// AccessRole; returns null on no match or failure.
		/// </summary>
		public async Task<Person?> RequestPersonAndCurrentSuperAdmins(Guid personId)
		{
			var result = await ExecuteAsync(() => _context.Person
				.Where(p => p.Id == personId)
				.Select(p => new Person
				{
					Id = p.Id,
					OxPersonId = p.OxPersonId,
					JiraAccountId = p.JiraAccountId,
					RowVersion = p.RowVersion,
					SuperAdmins = p.SuperAdmins.Select(a => new AccessLevelDataPerson
					{
						Id = a.Id,
						AccessLevelRoleId = a.AccessLevelRoleId,
						AccessLevelRole = new AccessLevelRole
						{
							Id = a.AccessLevelRole!.Id,
							SystemcodeNavigation = new AccessLevelSystemCode
							{
								Id = a.AccessLevelRole.SystemcodeNavigation!.Id,
								SystemCode = (AccessRole)a.AccessLevelRole.SystemcodeNavigation.SystemCode
							}
						},
						AccessLevelId = a.AccessLevelId
					}).ToList(),
				})
				.SingleOrDefaultAsync());

			return result.IsSuccess ? result.Data : default;
		}

		/// <summary>
		/// Returns null both for an unknown ID and when more than one person has the same
		/// OxPersonId.
		/// </summary>
		public async Task<Guid?> PersonIdFromOxPersonId(string oxPersonId)
		{
			var result = await ExecuteAsync(() =>
			_context.Person
			.Where(p => p.OxPersonId == oxPersonId)
			.Select(p => (Guid?)p.Id)
			.SingleOrDefaultAsync());

			return result.IsSuccess ? result.Data : null;
		}

		// -------------------------------------------//
		// Excel export helper - similar to UserDAORepository
		// -------------------------------------------//

		// Async variant to fetch aggregated attribute values for a person (used by Excel export)
		public async Task<DataAccessResult<Dictionary<string, string>>> GetPersonAttributeValuesAsync(Guid personGuid)
		{
			return await ExecuteAsync(async () =>
			{
				var entity = await _dbSet.Where(x => x.Id == personGuid)
					.Include(a => a.PersonAttributeValue)
						.ThenInclude(y => y.ConfigurationItemAttribute)
						.ThenInclude(z => z!.ConfigurationItemAttributeLocalized)
					.Include(a => a.PersonAttributeValue)
						.ThenInclude(y => y.ConfigurationItemAttributeValue)
						.ThenInclude(v => v!.ConfigurationItemAttributeValueLocalized)
					.FirstOrDefaultAsync();

				if (entity == null) return null;

				// The key is the attribute SystemCode; two enabled values of the same attribute
				// make ToDictionary throw, which fails the whole call. The value prefers the
				// value's first localization, then the attribute's, then an empty string.
				var dictionary = entity.PersonAttributeValue
					.Where(x => x.Disabled == false)
					.Where(x => x.ConfigurationItemAttribute != null && x.ConfigurationItemAttribute.ConfigurationItemAttributeLocalized.Any())
					.ToDictionary(k => k.ConfigurationItemAttribute!.SystemCode!, v =>
						v.ConfigurationItemAttributeValue?.ConfigurationItemAttributeValueLocalized.FirstOrDefault()?.DisplayValue
						?? v.ConfigurationItemAttribute!.ConfigurationItemAttributeLocalized.FirstOrDefault()?.DisplayValue
						?? string.Empty);


				return dictionary;


			});
		}

		/// <summary>
		/// The address is compared in lower case on both sides; the first person with a contact at
		/// that address decides, and the default applies when there is none, the person has no
		/// language, or the query fails.
		/// </summary>
		public async Task<LanguageCode> RequestLanguageForMailAddressAsync(MailAddress mailAddress, LanguageCode defaultLanguage)
		{
			var result = await ExecuteAsync(() =>
			{
				var mail = mailAddress.Address.ToLower();
				return new
				{
					mail = mail,
					personlanguage = _context.Person.FirstOrDefault(x => x.ContactRelation.Any(c => c.Contact.EmailAddress.ToLower() == mail))?.Language ?? defaultLanguage
				};
			});

			return result.IsSuccess ? result.Data?.personlanguage ?? defaultLanguage : defaultLanguage;
		}

		#region Combined GetAll

		/// <summary>
		/// Builds the person grid. Columns enabled in the view definition decide which extra
		/// queries run; each aggregated column is a semicolon-joined string.
		/// </summary>
		public async Task<DataAccessResult<DataResult<PersonGridInlineDto>>> GetFilteredPersonListAsync(GetPersonGridInlineListQuery dataQuery, List<PersonDataAccessLevel> accessLevels)
		{
			return await ExecuteAsync(async () =>
			{
				if (dataQuery.Language.HasValue == false)
				{
					// filter for getting all available items of the person instead of the translated ones
					dataQuery.Language = LanguageCode.EN_US;
				}

				// A view definition coming from the access levels takes precedence over the one in
				// the query.
				var genericViewDefinitionId = accessLevels.FirstOrDefault(x => x.ViewDefinitionId != null)?.ViewDefinitionId;

				var viewDefinitionId = genericViewDefinitionId ?? dataQuery.ViewDefinitionId;

				// Only items enabled at value, item and view-definition level count as visible
				// columns.
				var fieldDefinitionsEnabled = await _context.PersonViewDefinitionItemValue
					.Where(e => e.PersonViewDefinitionConfigurationItem!.ViewDefinitionDisabled == false
						&& e.PersonViewDefinitionConfigurationItem.ViewDefinitionId == viewDefinitionId
						&& e.Disabled == false && e.PersonViewDefinitionConfigurationItem.Disabled == false)
					.ToListAsync();


				var isJiraUserColumnVisibility = fieldDefinitionsEnabled?.Any(x => x.PersonViewDefinitionConfigurationItem!.ConfigurationItemAttribute!.SystemCode == nameof(Person.JiraUser)) ?? false;

				var contactStationaryPhoneFormattedColumnVisible = fieldDefinitionsEnabled?.Any(x => x.PersonViewDefinitionConfigurationItem!.ConfigurationItemAttribute!.SystemCode == nameof(PersonGridInlineDto.ContactStationaryPhoneFormatted)) ?? false;
				var contactMobilePhoneFormattedColumnVisible = fieldDefinitionsEnabled?.Any(x => x.PersonViewDefinitionConfigurationItem!.ConfigurationItemAttribute!.SystemCode == nameof(PersonGridInlineDto.ContactMobilePhoneFormatted)) ?? false;
				var contactEmailAddressFormattedColumnVisible = fieldDefinitionsEnabled?.Any(x => x.PersonViewDefinitionConfigurationItem!.ConfigurationItemAttribute!.SystemCode == nameof(PersonGridInlineDto.ContactEmailAddress)) ?? false;
				var withCostCenters = fieldDefinitionsEnabled?.Any(x => x.PersonViewDefinitionConfigurationItem!.ConfigurationItemAttribute!.SystemCode == nameof(Person.CostCenters)) ?? false;
				var withOrganizations = fieldDefinitionsEnabled?.Any(x => x.PersonViewDefinitionConfigurationItem!.ConfigurationItemAttribute!.SystemCode == AccessControlHelper.OrganizationIdentifier) ?? false;
				var withJobTitles = fieldDefinitionsEnabled?.Any(x => x.PersonViewDefinitionConfigurationItem!.ConfigurationItemAttribute!.SystemCode == AccessControlHelper.JobTitleIdentifier) ?? false;
				var withDepartments = fieldDefinitionsEnabled?.Any(x => x.PersonViewDefinitionConfigurationItem!.ConfigurationItemAttribute!.SystemCode == AccessControlHelper.DepartmentIdentifier) ?? false;
				var withLocations = fieldDefinitionsEnabled?.Any(x => x.PersonViewDefinitionConfigurationItem!.ConfigurationItemAttribute!.SystemCode == AccessControlHelper.LocationIdentifier) ?? false;
				var withCompanies = fieldDefinitionsEnabled?.Any(x => x.PersonViewDefinitionConfigurationItem!.ConfigurationItemAttribute!.SystemCode == AccessControlHelper.CompanyIdentifier) ?? false;
				var withOrgStructures = fieldDefinitionsEnabled?.Any(x => x.PersonViewDefinitionConfigurationItem!.ConfigurationItemAttribute!.SystemCode == AccessControlHelper.OrgStructureIdentifier) ?? false;
				var withLocStructures = fieldDefinitionsEnabled?.Any(x => x.PersonViewDefinitionConfigurationItem!.ConfigurationItemAttribute!.SystemCode == AccessControlHelper.LocStructureIdentifier) ?? false;
				var withManagers = fieldDefinitionsEnabled?.Any(x => x.PersonViewDefinitionConfigurationItem!.ConfigurationItemAttribute!.SystemCode == nameof(PersonGridInlineDto.Managers)) ?? false;
				var withDomainController = fieldDefinitionsEnabled?.Any(x => x.PersonViewDefinitionConfigurationItem!.ConfigurationItemAttribute!.SystemCode == nameof(Person.JiraDomainController)) ?? false;

				var withDeputyManagers = fieldDefinitionsEnabled?.Any(x => x.PersonViewDefinitionConfigurationItem!.ConfigurationItemAttribute!.SystemCode == nameof(Person.DeputyManagers)) ?? false;

				var assignmentIdentifier = new AssignmentIdentifiers
				{
					WithOrganizations = withOrganizations,
					WithJobTitles = withJobTitles,
					WithDepartments = withDepartments,
					WithCompanies = withCompanies,
					WithCostCenters = withCostCenters,
					WithLocations = withLocations
				};

				var entites = await _context.Person
					.WhereIf(dataQuery.Exported, e => e.Disabled == false)
					.WhereIf(viewDefinitionId.HasValue == false, p => p.UserToPerson.Any(x => x.UserRelation.Login == null))
					.AccessibleByUserIdQuery(_context, dataQuery.UserId, userCreatedById: dataQuery.UserCreatedById, searchTerm: dataQuery.SearchTerm, accessLevels: accessLevels, viewDefinitionId: viewDefinitionId)
						.ProjectTo<PersonGridInlineDto>(_mapper.ConfigurationProvider)
					.AsNoTracking()
					.ToListAsync();

				// Ids are primary keys, so this dictionary cannot hit duplicates; it only supplies
				// the key list for the attribute query.
				var entitesWithAttributes = entites.ToDictionary(k => k.Id, v => v);

				// Attribute values, manager groups and managers are loaded only for a view
				// definition with at least one person.
				if (viewDefinitionId != null && entites.Count != 0)
				{
					var attributeValues = await _context.PersonAttributeValue
						.Where(x => x.Disabled == false)
						.Where(x => x.ConfigurationItemAttribute != null && x.ConfigurationItemAttribute.ConfigurationItemAttributeLocalized.Any(y => y.PersonViewDefinitionConfigurationItemAttribute!.ViewDefinitionId == viewDefinitionId))
						.Where(a => entitesWithAttributes.Keys.Contains(a.Parent.Id))
						.Select(x => new
						{
							ParentId = x.PersonId.Value,
							AttributeName = x.PersonViewDefinitionConfigurationItemAttribute!.ConfigurationItemAttribute!.SystemCode!,
							Value = x.PersonViewDefinitionConfigurationItemAttribute!.DisplayValue ?? x.ConfigurationItemAttributeValueId.ToString() ?? x.LinkedPersonId.ToString() ?? x.LinkedOrganizationId.ToString() ?? "-"
						})
						.ToListAsync();

					// A person with two values for the same attribute name makes ToDictionary
					// throw, which fails the whole grid request.
					entites.ForEach(x => x.Values = attributeValues.Where(y => y.ParentId == x.Id).ToDictionary(k => k.AttributeName, v => v.Value));

					var personIds = entites.Select(x => x.Id).ToList();

					var organizationPersons = await _context.OrganizationPerson
						.Where(organizationPerson => organizationPerson.Disabled == false)
						.Where(organizationPerson => organizationPerson.ManagerGroupId != null && personIds.Contains(organizationPerson.PersonId!.Value))
						.Select(organizationPerson => new
						{
							PersonId = organizationPerson.PersonId,
							ManagerGroupId = organizationPerson.ManagerGroupId,
							ManagerGroupDisplayValue = organizationPerson.ManagerGroup!.DisplayValue
						}).ToListAsync();

					// Rows of one person sharing a ManagerGroupId make ToDictionary throw.
					entites.ForEach(x => x.OrganizationsManagerGroups = organizationPersons
						.Where(o => o.PersonId == x.Id && o.ManagerGroupId.HasValue)
						.ToDictionary(k => k.ManagerGroupId!.Value, v => v.ManagerGroupDisplayValue));

					// Managers: enabled -> aggregate our N:N into a string; disabled -> excluded from this grid DTO assembly
					if (withManagers)
					{
						var managerRelations = await _context.PersonAttributeValuePerson
							.Where(x => x.Disabled == false)
							.Where(x => x.PersonViewDefinitionConfigurationItemAttribute!.ConfigurationItemAttribute!.SystemCode == nameof(Person.Managers))
							.Where(x => personIds.Contains(x.PersonAttributeValue!.Parent.Id))
							.Select(x => new
							{
								PersonId = x.PersonAttributeValue!.Parent.Id,
								ManagerPersonId = x.PersonId,
								ManagerDisplayValue = x.Person!.DisplayValue
							})
							.ToListAsync();

						entites.ForEach(p =>
						{
							p.ManagersAggregated = managerRelations
								.Where(r => r.PersonId == p.Id)
								.Select(r => r.ManagerDisplayValue ?? string.Empty)
								.Where(v => !string.IsNullOrWhiteSpace(v))
								.ToList();

							// Blank manager names are dropped before joining, so the string never
							// contains empty entries.
							p.Managers = p.ManagersAggregated.Count == 0
								? string.Empty
								// semicolon-separated (used for rendering + filtering/searching)
								: string.Join(";", p.ManagersAggregated);
						});
					}
				}

				if (withDomainController)
				{
					// One query per person; a person without a controlled issue is queried with
					// Guid.Empty, which matches no issue and yields an empty string.
					foreach (var e in entites)
					{
						var personsListResult = await RequestJiraDomainControlledPersonsAsync(e.JiraDomainControlled ?? Guid.Empty);

						e.JiraDomainController = personsListResult is not null ?
						string.Join(";", personsListResult.Select(p => p.DisplayValue ?? "")) : string.Empty;
					}
				}

				// Each aggregation below calls the helper once per person, so the number of
				// queries grows with the row count.
				if (withOrganizations)
				{
					entites.ForEach(p =>
					{
						p.OrganizationsAggregated = PersonHelper.GetOrganization(_context, p.Id);
						p.Organizations = p.OrganizationsAggregated is not null ? string.Join(";", p.OrganizationsAggregated.Select(org => org.DisplayValue ?? "")) : string.Empty;
					});
				}

				if (withJobTitles)
				{
					entites.ForEach(p =>
					{
						p.JobTitlesAggregated = PersonHelper.GetJobTitle(_context, p.Id);
						p.JobTitles = p.JobTitlesAggregated is not null ? string.Join(";", p.JobTitlesAggregated.Select(jT => jT.DisplayValue ?? "")) : string.Empty;
					});
				}

				if (withDepartments)
				{
					entites.ForEach(p =>
					{
						p.DepartmentsAggregated = PersonHelper.GetDepartment(_context, p.Id);
						p.Departments = p.DepartmentsAggregated is not null ? string.Join(";", p.DepartmentsAggregated.Select(dep => dep.DisplayValue ?? "")) : string.Empty;
					});
				}

				if (withLocations)
				{
					entites.ForEach(p =>
					{
						p.LocationsAggregated = PersonHelper.GetLocation(_context, p.Id);
						p.Locations = p.LocationsAggregated is not null ? string.Join(";", p.LocationsAggregated.Select(loc => loc.DisplayValue ?? "")) : string.Empty;
					});
				}

				if (withCompanies)
				{
					entites.ForEach(p =>
					{
						p.CompaniesAggregated = PersonHelper.GetCompany(_context, p.Id);
						p.Companies = p.CompaniesAggregated is not null ? string.Join(";", p.CompaniesAggregated.Select(comp => comp.DisplayValue ?? "")) : string.Empty;
					});
				}

				if (withOrgStructures)
				{
					entites.ForEach(p =>
					{
						p.OrgStructuresAggregated = PersonHelper.GetOrgStructure(_context, p.Id);
						p.OrgStructures = p.OrgStructuresAggregated is not null ? string.Join(";", p.OrgStructuresAggregated.Select(os => os.DisplayValue ?? "")) : string.Empty;
					});
				}

				if (withLocStructures)
				{
					entites.ForEach(p =>
					{
						p.LocStructuresAggregated = PersonHelper.GetLocStructure(_context, p.Id);
						p.LocStructures = p.LocStructuresAggregated is not null ? string.Join(";", p.LocStructuresAggregated.Select(ls => ls.DisplayValue ?? "")) : string.Empty;
					});
				}

				if (withCostCenters)
				{
					entites.ForEach(p =>
					{
						p.CostCentersAggregated = PersonHelper.GetCostCenter(_context, p.Id);
						p.CostCenters = p.CostCentersAggregated is not null ? string.Join(";", p.CostCentersAggregated.Select(cc => cc.DisplayValue ?? "")) : string.Empty;
					});
				}

				// Runs after all columns are filled, with the contact column visibility flags.
				PersonGridInlineDto.BuildGridErrors(entites, contactStationaryPhoneFormattedColumnVisible, contactMobilePhoneFormattedColumnVisible, contactEmailAddressFormattedColumnVisible);

				await RequestLastUsageDateAsync(entites, assignmentIdentifier);

				return entites;
			});
		}
		#endregion

		#region Combined DeputyManagers

		/// <summary>
		/// Every requested id gets an entry, with an empty string when it has no enabled deputy
		/// managers; an empty list returns an empty dictionary without a query.
		/// </summary>
		public async Task<DataAccessResult<Dictionary<Guid, string>>> GetFilteredDeputyManagersAsync(List<Guid> personIds)
		{
			return await ExecuteAsync(async () =>
			{
				if (personIds.Count == 0) return new Dictionary<Guid, string>();

				var deputies = await _context.PersonAttributeValuePerson
					.Where(x => x.Disabled == false)
					.Where(x => x.PersonViewDefinitionConfigurationItemAttribute!.ConfigurationItemAttribute!.SystemCode == nameof(Person.DeputyManagers))
					.Where(x => personIds.Contains(x.PersonAttributeValue!.Parent.Id))
					.Select(x => new
					{
						PersonId = x.PersonAttributeValue!.Parent.Id,
						DeputyManagerPersonId = x.PersonId,
						DeputyManagerDisplayValue = x.Person!.DisplayValue
					})
					.ToListAsync();

				var aggregatedByPersonId = personIds
					.ToDictionary(
						pid => pid,
						pid =>
						{
							var values = deputies
								.Where(r => r.PersonId == pid)
								.Select(r => r.DeputyManagerDisplayValue ?? string.Empty)
								.Where(v => !string.IsNullOrWhiteSpace(v))
								.ToList();

							return values.Count == 0 ? string.Empty : string.Join(";", values);
						});

				return aggregatedByPersonId;
			});
		}

		#endregion

		#region Organizations ManagerGroups
		/// <summary>
		/// Aggregates the Organinzations ManagerGroups.
		/// </summary>
		/// <param name="personIds"></param>
		/// <returns>
		/// Returns the ManagerGroupDisplayValue of the organization person where the OrganizationPerson 
		/// PersonId is equal to the personIds.
		/// </returns>
		public async Task<DataAccessResult<Dictionary<Guid, string>>> GetFilteredOrganizationsManagerGroupsAsync(List<Guid> personIds)
		{
			return await ExecuteAsync(async () =>
			{
				var organizationPersons = await _context.OrganizationPerson
					.Where(organizationPerson => organizationPerson.Disabled == false)
					.Where(organizationPerson => organizationPerson.ManagerGroupId != null && personIds.Contains(organizationPerson.PersonId.Value))
					.Select(organizationPerson => new
					{
						PersonId = organizationPerson.PersonId,
						ManagerGroupId = organizationPerson.ManagerGroupId,
						ManagerGroupDisplayValue = organizationPerson.ManagerGroup!.DisplayValue
					}).ToListAsync();

				// As with deputies, every requested id gets a key, empty when it has no manager
				// group; a duplicate id in personIds makes ToDictionary throw.
				var aggregationByPersonId = personIds.ToDictionary(personId => personId,
						personId =>
						{
							var values = organizationPersons
								.Where(organizationPerson => organizationPerson.PersonId == personId)
								.Select(organizationPerson => organizationPerson.ManagerGroupDisplayValue ?? string.Empty)
								.Where(displayValue => !string.IsNullOrWhiteSpace(displayValue))
								.ToList();

							return values.Count == 0 ? string.Empty : string.Join(";", values);
						});
				return aggregationByPersonId;
			});
		}

		#endregion
		/// <summary>
		/// Notifies every person linked to any user that is also linked to this person. Failures
		/// are only logged and never reach the caller.
		/// </summary>
		public async Task DisplayValeChangedRequestAsync(PersonGridInlineDto personGridInlineDto, bool withReversed)
		{
			try
			{
				CultureInfo? culture;
				var persons = await _context.UserToPerson.GroupBy(x => x.UserId)
						.Where(x => x.Any(y => y.PersonId == personGridInlineDto.Id))
						.SelectMany(x => x)
						.Include(x => x.Person)
						.Select(x => new Person { Id = x.PersonId, Language = x.Person!.Language })
						.ToListAsync();

				string changeDisplayValueString;
				switch (withReversed)
				{
					case false:
						{
							(changeDisplayValueString, culture) = await PersonOutOfAdException.TraceDisplayChanged(_mapper, Domain.Entities.Users.Person.ExceptionResourceFileName, personGridInlineDto);
							break;
						}
					case true:
						{
							(changeDisplayValueString, culture) = await PersonOutOfAdException.TraceDisplayChanged(_mapper, Domain.Entities.Users.Person.ExceptionResourceFileName, personGridInlineDto, revertToOriginal: true);
							break;
						}
				}

				var groupDictionary = await _grpcMessageBusService.GetLanguageCodeGroups();

				await _messageService.CreateNotificationWithLocalization([.. persons], localizeResourceName: Domain.Entities.Users.Person.ExceptionResourceFileName, localizeResourceKey: "PersonaDisplayModified", args: [personGridInlineDto.DisplayValue!, changeDisplayValueString], groupDictionary[Language]);

			}
			catch (Exception ex)
			{
				_logger.LogError(ex, "could not send changed displayValue");
			}

		}


		// -------------------------------------------//
		// Fetch Selected Persons for viewModel
		// -------------------------------------------//
		public async Task<List<PersonGridInlineDto>?> RequestSelectedPersonsAsync(List<Guid>? selectedPersons)
		{
			// Null and empty selections return null, not an empty list; disabled and permanent
			// people are skipped.
			if (selectedPersons is null || selectedPersons.Count == 0)
			{
				return null;
			}

			var results = await ExecuteAsync(() =>
				_context.Person
					.Where(x => selectedPersons.Contains(x.Id))
					.Where(x => x.PermanentAccount == false && x.Disabled == false)
					.ProjectTo<PersonGridInlineDto>(_mapper.ConfigurationProvider)
					.ToListAsync());

			return results.IsSuccess ? results.Data : null;
		}


		// -------------------------------------------//
		// Fetch Selected items for the Details L2 Grid
		// -------------------------------------------//
		public async Task<List<PersonGridInlineDto>?> RequestSelectedPersonsForDetailsGridAsync(List<Guid>? selectedPersons)
		{
			if (selectedPersons is null || selectedPersons.Count == 0)
			{
				return null;
			}

			var results = await ExecuteAsync(() =>
				_context.Person
					.Where(x => selectedPersons.Contains(x.Id))
					.ProjectTo<PersonGridInlineDto>(_mapper.ConfigurationProvider)
					.ToListAsync());

			return results.IsSuccess ? results.Data : null;
		}

		// Batch-fetch attribute values and localized display for multiple persons (optimized)
		public async Task<DataAccessResult<Dictionary<Guid, Dictionary<string, string>>>> GetPersonAttributeValuesForIdsAsync(List<Guid> personIds)
		{
			return await ExecuteAsync(async () =>
			{
				if (personIds == null || personIds.Count == 0) return new Dictionary<Guid, Dictionary<string, string>>();

				var results = new Dictionary<Guid, Dictionary<string, string>>();

				// Ids are sent in chunks of 1000 to keep the IN list bounded; 2500 ids run as
				// 1000, 1000 and 500.
				const int batchSize = 1000;
				for (int i = 0; i < personIds.Count; i += batchSize)
				{
					var batch = personIds.Skip(i).Take(batchSize).ToList();
					var items = await _context.PersonAttributeValue
						.Where(pav => pav.Disabled == false && batch.Contains(pav.Parent.Id))
						.Include(pav => pav.ConfigurationItemAttribute!.ConfigurationItemAttributeLocalized)
						.Include(pav => pav.ConfigurationItemAttributeValue!.ConfigurationItemAttributeValueLocalized)
						.ToListAsync();

					var grouped = items.GroupBy(x => x.PersonId!.Value).ToDictionary(g => g.Key, g => g.ToList());

					// People without enabled attribute values get no entry in the result.
					foreach (var kv in grouped)
					{
						var personId = kv.Key;
						var dict = new Dictionary<string, string>();
						foreach (var pav in kv.Value)
						{
							var key = pav.ConfigurationItemAttribute?.SystemCode;
							if (pav.Disabled) continue;

							if (pav.ConfigurationItemAttribute != null && pav.ConfigurationItemAttribute.ConfigurationItemAttributeLocalized.Any())
							{
								if (pav.ConfigurationItemAttributeValue != null && pav.ConfigurationItemAttributeValue.ConfigurationItemAttributeValueLocalized.Any())
								{
									// A later value with the same SystemCode overwrites an earlier
									// one instead of failing.
									dict[key!] = pav.ConfigurationItemAttributeValue.ConfigurationItemAttributeValueLocalized.FirstOrDefault()!.DisplayValue ?? string.Empty;
								}
								else
								{
									dict[key!] = pav.ConfigurationItemAttribute.ConfigurationItemAttributeLocalized.FirstOrDefault()!.DisplayValue ?? string.Empty;
								}
							}
							else
							{
								// Without a localized attribute the raw linked ID is used, falling
								// back to "-"; a null SystemCode key here throws.
								dict[key!] = pav.ConfigurationItemAttributeValueId?.ToString() ??
											pav.LinkedPersonId?.ToString() ??
											pav.LinkedOrganizationId?.ToString() ?? "-";
							}
						}

						results[personId] = dict;
					}
				}

				return results;
			});
  }

		/// <summary>
		/// Builds the set of people who hold at least one super-admin role. The role IDs are read
		/// eagerly with ToList, so the returned query embeds a fixed list and each use of it hits
		/// the database again only for the people.
		/// </summary>
		public IQueryable<PersonEF> GetSuperAdminPersonQuery()
		{
			// Identify SuperAdmin access role IDs via system code
			var superAdminRoleSystemCodes = new[]
			{
				AccessRole.SuperAdmin,
				AccessRole.Article95SuperAdmin
			};

			// SystemCode is nullable and is unwrapped with Value inside the query; the filter is
			// translated to SQL, so this runs in the database, not as a .NET null check.
			var superAdminRoleIds = _context.AccessLevelRole
				.Where(x => superAdminRoleSystemCodes.Contains(x.SystemCode!.Value))
				.Select(x => x.Id)
				.ToList();

			// Fetch ALL SuperAdmin persons (no pagination - needed for full bulk disable/enable)
			var query = _context.AccessLevelDataPerson
				.Where(x => superAdminRoleIds.Contains(x.AccessLevelRoleId))
				.GroupBy(x => x.PersonId)
				.Select(x => x.First().Person);

			return query;
		}

		/// <summary>
		/// Combines the optional filters with AND. With no filter set the predicate stays constant
		/// true and matches every person.
		/// </summary>
		static Expression<Func<PersonEF, bool>> BuildFindPersonExpression(PersonFindRequest request)
		{
			// Start with the predicate as a constant 'true'.
			Expression<Func<PersonEF, bool>> predicate = p => true;

			// Helper to add conditions cleanly
			Expression<Func<PersonEF, bool>> AndAlso(Expression<Func<PersonEF, bool>> baseExpr, Expression<Func<PersonEF, bool>> addedExpr)
			{
				var parameter = Expression.Parameter(typeof(PersonEF));
				var leftVisitor = new ReplaceExpressionVisitor(baseExpr.Parameters[0], parameter);
				var leftBody = leftVisitor.Visit(baseExpr.Body);

				var rightVisitor = new ReplaceExpressionVisitor(addedExpr.Parameters[0], parameter);
				var rightBody = rightVisitor.Visit(addedExpr.Body);

				return Expression.Lambda<Func<PersonEF, bool>>(Expression.AndAlso(leftBody!, rightBody!), parameter);
			}

			// email
			if (!string.IsNullOrWhiteSpace(request.Email))
			{
				var emailTrimmed = request.Email.Trim();
				// Only the first two parts are used, so with several '@' signs anything after the
				// second one is ignored.
				var emailParts = emailTrimmed.Split('@');

				if (emailParts.Length > 1 && !string.IsNullOrEmpty(emailParts[1]))
				{
					var emailDomain = emailParts[1];
					var emailIdFirstPart = emailParts[0];

					Expression<Func<PersonEF, bool>> emailDomainPredicate = x => x.AutoFindByEmail && x.EmailAddress.EndsWith($"@{emailDomain}");
					predicate = AndAlso(predicate, emailDomainPredicate);

					Expression<Func<PersonEF, bool>> emailFirstPartPredicate = x => x.EmailAddress.StartsWith(emailIdFirstPart);
					predicate = AndAlso(predicate, emailFirstPartPredicate);
				}
				else
				{
					Expression<Func<PersonEF, bool>> emailPredicate = x => x.EmailAddress.Contains(emailTrimmed);
					predicate = AndAlso(predicate, emailPredicate);
				}
			}

			// oxPersonId
			if (!string.IsNullOrWhiteSpace(request.OxPersonId))
			{
				Expression<Func<PersonEF, bool>> oxPersonIdPredicate = x => x.OxPersonId != null && x.OxPersonId == request.OxPersonId.Trim();
				predicate = AndAlso(predicate, oxPersonIdPredicate);
			}

			// OxPersonId / id
			if (request.id != null)
			{
				Expression<Func<PersonEF, bool>> idPredicate = x => x.OxPersonId != null && x.OxPersonId == request.id;
				predicate = AndAlso(predicate, idPredicate);
			}

			return predicate;
  }

		/// <summary>
		/// A null id compares against no existing key, so the result data is null.
		/// </summary>
		public async Task<DataAccessResult<Person?>> FindPerson(Guid? id)
		{
			return
			await ExecuteAsync(() => _dbSet
				.Where(x => x.Id == id)
				.Include(x => x.SuperAdmins)
				.FirstOrDefaultAsync()
				);
		}

		public async Task<DataAccessResult<Person?>> FindPerson(string? oxPersonId)
		{
			return
			await ExecuteAsync(() => _dbSet
				.Where(x => x.OxPersonId == oxPersonId)
				.Include(x => x.SuperAdmins)
				.SingleOrDefaultAsync()
				);
		}
		}
		}
