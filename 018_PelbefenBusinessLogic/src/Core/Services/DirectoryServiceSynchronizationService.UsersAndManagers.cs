/*
 * Copies directory-service users, user groups and organizational-unit managers into local persons,
 * contacts, user logins, user groups and organizational structures. Each domain object is matched
 * to a local row by its directory object id, which the save methods write and the relation methods
 * later read back. All methods share the injected data context, the synchronization configuration
 * with its field mappings and advanced options, the domain controller, and the
 * synchronizationResult counters that record added and updated rows. SaveUsersToDatabase returns
 * one parameter set per kept user, and UpdateUsersInITM queues those sets in batches of 100 as
 * person add-or-update rule actions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Pelbefen.BusinessLogic.Services.CMDB;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.DataSources;
using Pelbefen.Domain.Entities.Synchronization;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared.Domain.Discovery;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Shared.DirectoryService;
using Pelbefen.BusinessLogic.Services.Core;
using ResourceAddOrUpdateParams = Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common.ITMBaseAction.ResourceAddOrUpdateParams;
using UserGroupAddOrUpdateParams = Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common.ITMBaseAction.UserGroupAddOrUpdateParams;

#nullable enable

namespace Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Users;

public partial class DirectoryServiceSynchronizationService
{
    private async Task UpdateOrganizationalUnitsManagedBy(List<IDomainOrganizationalUnit> ous,
        List<DirectoryServiceFieldMapping> mappings)
    {
        // Only the first mapping for the managed-by field is used; without one, no organizational
        // structure's manager is touched.
        var managedByMapping = mappings.Where(x => x.DomainField == ORGANIZATIONAL_UNIT_MANAGED_BY_PROPERTY_NAME)
            .FirstOrDefault();
        if (managedByMapping == null)
        {
            return;
        }

        foreach (var ou in ous)
        {
            // An organizational unit with no matching organizational structure is skipped and
            // nothing is created for it.
            var orgStructureResult =
                await context.OrganizationalStructuresRepository.GetByDomainObjectIdAsync(ou.Id
                    .ToString());
            var orgStructure = orgStructureResult.Data.FirstOrDefault();
            if (orgStructure != null)
            {
                // The managed-by value is looked up both as a person and as a user group on this
                // domain controller, and both ids are stored, so whichever kind the value names is
                // linked; an empty value clears both links.
                var managedBy = ou.Property<string>(managedByMapping.DirectoryServiceField);
                if (!string.IsNullOrEmpty(managedBy))
                {
                    orgStructure.ManagedById =
                        await context.PersonDAORepository.GetPersonIdByDomain(domainController.Id,
                            domainController.DomainControllerAddress, managedBy);
                    orgStructure.ManagedByUserGroupId =
                        await context.UserGroupRepository.GetUserGroupIdByDomain(domainController.Id,
                            domainController.DomainControllerAddress, managedBy);
                }
                else
                {
                    orgStructure.ManagedById = null;
                    orgStructure.ManagedByUserGroupId = null;
                }

                await context.OrganizationalStructuresRepository.EditAsync(orgStructure);
            }
        }
    }

    /// <summary>
    /// Creates or updates a person and a contact for each user, optionally with a configuration
    /// item and a user login, and returns the parameters for the later queued person update.
    /// usersLookup collects distinguished name to object id for each kept user.
    /// </summary>
    private async Task<List<ResourceAddOrUpdateParams>> SaveUsersToDatabase(List<IDomainUser> users,
        Dictionary<string, object> usersLookup)
    {
        var result = new List<ResourceAddOrUpdateParams>();
        var personMappings = configuration.GetFieldMappings(PERSON_OBJECT_NAME);
        var personCustomAttributes = await GetPersonCustomMappingAttributes(personMappings);
        // Save DisabledDate field from OOTB template into person
        var existPersonDisabledMapping = personMappings.Any(x => x.DomainField == PERSON_DISABLED_PROPERTY_NAME);


        var contactMappings = configuration.GetFieldMappings(CONTACT_OBJECT_NAME);
        var contactCustomAttributes = await GetContactCustomMappingAttributes(contactMappings);
        // Save disabled field from OOTB template into contact
        var existContactDisabledMapping = contactMappings.Any(x => x.DomainField == CONTACT_DISABLED_PROPERTY_NAME);


        var userLoginMappings = configuration.GetFieldMappings(USER_LOGIN_OBJECT_NAME);
        var existUserLoginDisabledMapping =
            userLoginMappings.Any(x => x.DomainField == USER_LOGIN_DISABLED_PROPERTY_NAME);

        // Remove OOTB field because it is already used to update manually person, login and contact information
        personMappings.RemoveAll(x => x.DomainField == PERSON_DISABLED_PROPERTY_NAME);
        userLoginMappings.RemoveAll(x => x.DomainField == USER_LOGIN_DISABLED_PROPERTY_NAME);
        contactMappings.RemoveAll(x => x.DomainField == CONTACT_DISABLED_PROPERTY_NAME);

        // The application default language applies only to newly created persons, and the
        // configured DefaultLanguage option overrides it further down.
        var defaultLanguage = await context.Configuration.GetApplicationDefaultLanguageAsync();
        foreach (var user in users)
        {
            // When this is true, rows that do not yet exist are not created and no result entry is
            // returned, but existing person, contact and login rows are still updated.
            var notAddDisabledAccount = user.IsAccountDisabled_ActiveDirectory &&
                                        configuration.AdvancedOptions
                                            .NotSynchronizeDisabledActiveDirectoryUserAccounts;

            // We retrieve person information and search for mappings with domain model fields
            var personResult = await context.PersonDAORepository.GetByDomainObjectIdAsync(user.Id.ToString(),
                new DataQuery().AddWith("AttributeValues"));
            // If several persons share the object id, the first one returned is used.
            var person = personResult.Data.FirstOrDefault();

            // We retrieve contact information and search for mappings with domain model fields
            var contactResult =
                await context.ContactRepository.GetByDomainObjectIdAsync(user.Id.ToString(),
                    new DataQuery().AddWith("AttributeValues"));
            var contact = contactResult.Data.FirstOrDefault();

            var personExists = person != null;
            var contactExists = contact != null;
            if (!personExists)
            {
                person = new Person()
                {
                    Language = defaultLanguage
                };
            }

            if (!contactExists)
            {
                contact = new Contact();
            }

            // In case person does not exist we create a new one linked to this sinchronization configuration and with the same object id
            person.DomainControllerId = configuration.DomainControllerId;
            person.DirectoryServiceSynchronizationConfigurationId = configuration.Id;
            person.DirectoryServiceDn = user.DistinguishedName;
            person.DirectoryServiceObjectId = user.Id.ToString();

            MapPersonAttributes(user, person, personMappings, personCustomAttributes);

            // A user is kept only when it has both a first and a last name, or when technical
            // accounts are synchronized; otherwise nothing is saved for it and it is not added to
            // usersLookup.
            if (!person.IsNullOrEmptyFirstNameOrLastName || configuration.AdvancedOptions.SynchronizeUserTechnicalAccounts) // it is a technical account
            {
                // Technical accounts can lack names, so null names become empty strings before
                // saving.
                person.FirstName ??= "";
                person.LastName ??= "";

                if (configuration.AdvancedOptions.DefaultLanguage.HasValue)
                {
                    person.Language = (LanguageCode)configuration.AdvancedOptions.DefaultLanguage.Value;
                }

                await UpdatePersonPhoto(person, user, personMappings);

                if (existPersonDisabledMapping)
                {
                    var disabled = user.IsAccountDisabled_ActiveDirectory;
                    // The disabled date changes only on a state change: enabled to disabled stamps
                    // the current UTC time, disabled to enabled clears it, and an unchanged state
                    // keeps the stored date.
                    if (person.Disabled != disabled)
                    {
                        person.DisabledDate = disabled ? DateTime.UtcNow : (DateTime?)null;
                    }

                    person.Disabled = disabled;
                }

                // In case contact does not exist we create a new one linked to this synchronization configuration and with the same object id
                contact.DomainControllerId = configuration.DomainControllerId;
                contact.DirectoryServiceObjectId = user.Id.ToString();
                contact.DirectoryServiceSynchronizationConfigurationId = configuration.Id;
                if (existContactDisabledMapping)
                {
                    contact.Disabled = user.IsAccountDisabled_ActiveDirectory;
                }

                MapContactAttributes(user, contact, contactMappings, contactCustomAttributes);

                // A null contact name is stored as an empty string.
                if (string.IsNullOrEmpty(contact.Name))
                {
                    contact.Name = string.Empty;
                }

                if (!personExists)
                {
                    if (!notAddDisabledAccount)
                    {
                        // Properties longer than 250 characters are logged before saving.
                        LogInPropertiesWithLengthGreaterThan(person, 250);
                        synchronizationResult.PersonChanges.Added += 1;

                        await new PersonRepositoryService(context, person).AddAsync();
                        // For a new person, a configuration item is created only when automatic
                        // person configuration items are enabled.
                        if (configuration.AdvancedOptions.AutomaticCreationPersonTypeConfigurationItems)
                        {
                            synchronizationResult.ConfigurationItemChanges.Added += 1;

                            await new ConfigurationItemRepositoryService(context, GetNewPersonConfigurationItem(user, person)).AddAsync();
                        }
                    }
                }
                else
                {
                    LogInPropertiesWithLengthGreaterThan(person, 250);
                    synchronizationResult.PersonChanges.Updated += 1;

                    await new PersonRepositoryService(context, person).EditAsync();

                    // We check if we need to create or update CI
                    var personHasCi =
                        !(configuration.AdvancedOptions.AutomaticCreationPersonTypeConfigurationItems &&
                          await context.ConfigurationItemRepository.ExistsByPersonId(person.Id));
                    if (configuration.AdvancedOptions.AutomaticCreationPersonTypeConfigurationItems && personHasCi)
                    {
                        synchronizationResult.ConfigurationItemChanges.Added += 1;
                        await new ConfigurationItemRepositoryService(context, GetNewPersonConfigurationItem(user, person)).AddAsync();
                    }

                    // When the option is on and a configuration item exists for the person, that
                    // item is updated from the person's data.
                    if (configuration.AdvancedOptions.AutomaticCreationPersonTypeConfigurationItems &&
                        await context.ConfigurationItemRepository.ExistsByPersonId(person.Id))
                    {
                        synchronizationResult.ConfigurationItemChanges.Updated += 1;

                        await context.ConfigurationItemRepository.EditConfigurationItemwithoutCommit(person);
                    }
                }

                if (!contactExists)
                {
                    if (!notAddDisabledAccount)
                    {
                        LogInPropertiesWithLengthGreaterThan(contact, 250);
                        synchronizationResult.ContactChanges.Added += 1;
                        await context.ContactRepository.AddAsync(contact);
                    }
                }
                else
                {
                    LogInPropertiesWithLengthGreaterThan(contact, 250);
                    synchronizationResult.ContactChanges.Updated += 1;
                    await context.ContactRepository.EditAsync(contact);
                }

                // The login stays empty when there are no login mappings or no user name could be
                // read.
                var userLogin = string.Empty;
                if (userLoginMappings != null && userLoginMappings.Any())
                {
                    userLogin = await SynchronizeUserLogin(person, user, userLoginMappings,
                        existUserLoginDisabledMapping);
                }

                if (!notAddDisabledAccount)
                {
                    result.Add(GetPersonToAddOrUpdate(person, userLogin, contact));
                }

                // TryAdd keeps the first id stored for a distinguished name, so a duplicate name
                // neither throws nor overwrites it.
                usersLookup.TryAdd(user.DistinguishedName, user.Id);
            }
        }

        return result;
    }

    /// <summary>
    /// Returns the user name read from the directory, even when no login row is created because the
    /// account is disabled and excluded.
    /// </summary>
    private async Task<string> SynchronizeUserLogin(Person person, IDomainUser user,
        List<DirectoryServiceFieldMapping> userLoginMappings, bool existUserLoginDisabledMapping)
    {
        // Evaluated the same way as in SaveUsersToDatabase, so new logins follow the same rule for
        // disabled accounts.
        var notAddDisabledAccount = user.IsAccountDisabled_ActiveDirectory &&
                                    configuration.AdvancedOptions
                                        .NotSynchronizeDisabledActiveDirectoryUserAccounts;
        // We search the user login mapping and we get the user login of user entiy (domain)
        var userloginmapping = userLoginMappings
            .Where(x => x.DomainField == USER_LOGIN_USER_NAME_PROPERTY_NAME).FirstOrDefault();
        // Without a user-name mapping there is no user name to read, so no login is synchronized.
        if (userloginmapping == null)
        {
            return string.Empty;
        }

        // A missing or empty user name means no login row is read or written for this user.
        var userLogin = user.Property<string>(userloginmapping.DirectoryServiceField);
        if (string.IsNullOrEmpty(userLogin)) // if he/she doesn't have user name
        {
            return string.Empty;
        }

        // We search user login information and set field mappings
        var userLoginResult =
            await context.UserLoginRepository.GetByDomainObjectIdAsync(user.Id.ToString());
        var existingLogin = userLoginResult.Data.FirstOrDefault();

        if (existingLogin == null)
        {
            // A new login is added and the person's logins refreshed only for accounts that are
            // not excluded; an existing login is always edited, whatever its disabled state.
            if (!notAddDisabledAccount)
            {
                synchronizationResult.UserLoginChanges.Added += 1;
                await AddUserLoginAsync(user, userLoginMappings, person, existUserLoginDisabledMapping);
                await UpdatePersonUserLogins(person);
            }
        }
        else
        {
            await EditUserLoginAsync(user, existingLogin, userLoginMappings,
                existUserLoginDisabledMapping, person);
        }

        return userLogin;
    }

    /// <summary>
    /// Links each user's person to its contact when both were found by the user's object id; users
    /// lacking either are skipped.
    /// </summary>
    public async Task UpdatePersonContactRelations(List<IDomainUser> users)
    {
        foreach (var user in users)
        {
            var personId = await context.PersonDAORepository.GetPersonIdByDomainObjectId(user.Id.ToString());
            var contactId = await context.ContactRepository.GetContactIdByDomainObjectId(user.Id.ToString());
            if (personId.HasValue && contactId.HasValue)
            {
                await AddContactPersonRelationIfNotExists(personId.Value, contactId.Value);
            }
        }
    }

    /// <summary>
    /// Without a person-manager relation type nothing is done for any user.
    /// </summary>
    private async Task UpdatePersonCIRelations(List<IDomainUser> users)
    {
        var relationTypeId = GetPersonManagerCIRelationTypeId();
        if (!relationTypeId.HasValue)
        {
            return;
        }

        foreach (var user in users)
        {
            await UpdatePersonManagerCIRelation(user, relationTypeId.Value);
        }
    }

    /// <summary>
    /// Makes the person's configuration item point to the configuration item of the user's manager
    /// through relations of the given type.
    /// </summary>
    private async Task UpdatePersonManagerCIRelation(IDomainUser user, Guid relationTypeId)
    {
        var personCIId = await GetPersonCIId(user.Id);
        if (!personCIId.HasValue)
        {
            return;
        }

        // The manager is read from the fixed "manager" attribute, not from a field mapping.
        var manager = user.Property<string>("manager");
        // A blank manager means the person has no manager, so every such relation created by this
        // service is disabled.
        if (string.IsNullOrWhiteSpace(manager))
        {
            await DisablePersonManagerCIRelations(personCIId.Value, relationTypeId);
            return;
        }

        var managerCIId = await GetManagerCIId(manager);
        // If the manager has no configuration item, existing relations are left as they are.
        if (!managerCIId.HasValue)
        {
            return;
        }

        await SynchronizePersonManagerCIRelation(personCIId.Value, managerCIId.Value, relationTypeId);
    }

    /// <summary>
    /// Relations where the person's configuration item is the child and the parent is not the
    /// current manager are disabled, then the relation to the manager is ensured. Example:
    /// relations to parents A and B with manager B disables A's, keeps B's and adds nothing.
    /// </summary>
    private async Task SynchronizePersonManagerCIRelation(Guid personCIId, Guid managerCIId, Guid relationTypeId)
    {
        var repository = context.CIRelationRepository;
        // Only relations of this type created by this service are fetched, so relations from other
        // sources are not disabled.
        var relations =
            await repository.GetAllForChildConfigurationItemAsNoTracking(personCIId, relationTypeId,
                DIRECTORY_SERVICE_SYNCHRONIZATION_SERVICE);
        foreach (var relation in relations.Where(x => x.ParentCIId != managerCIId))
        {
            await repository.DisableAsyncWithoutCommit(relation.Id, DIRECTORY_SERVICE_SYNCHRONIZATION_SERVICE);
        }

        await CreatePersonManagerRelationIfNotExists(personCIId, managerCIId, relationTypeId);
    }

    /// <summary>
    /// Disables every relation of this type that this service created for the person's
    /// configuration item.
    /// </summary>
    private async Task DisablePersonManagerCIRelations(Guid personCIId, Guid relationTypeId)
    {
        var repository = context.CIRelationRepository;
        var relations =
            await repository.GetAllForChildConfigurationItemAsNoTracking(personCIId, relationTypeId,
                DIRECTORY_SERVICE_SYNCHRONIZATION_SERVICE);
        foreach (var relation in relations)
        {
            await repository.DisableAsyncWithoutCommit(relation.Id, DIRECTORY_SERVICE_SYNCHRONIZATION_SERVICE);
        }
    }

    private async Task CreatePersonManagerRelationIfNotExists(Guid personCIId, Guid managerCIId, Guid relationTypeId)
    {
        var repository = context.CIRelationRepository;
        // The existence check keeps repeated synchronizations from adding duplicate relations.
        if (await repository.ExistsCIRelation(personCIId, managerCIId, relationTypeId))
        {
            return;
        }

        // The person's configuration item is the child and the manager's is the parent, matching
        // the lookup used above.
        await repository.AddAsync(new CIRelation()
        {
            ChildCIId = personCIId,
            ParentCIId = managerCIId,
            RelationTypeId = relationTypeId,
            CreatedBy = DIRECTORY_SERVICE_SYNCHRONIZATION_SERVICE
        });
    }

    private async Task UpdateUsersInITM(List<ResourceAddOrUpdateParams> persons)
    {
        // Persons are sent in pages of 100; for example 250 persons give Math.Ceiling(2.5) = 3
        // pages of 100, 100 and 50, and an empty list queues nothing.
        var pageNumbers = (int)Math.Ceiling(persons.Count / 100.0);
        for (var i = 0; i < pageNumbers; i++)
        {
            await AddToQueue(RuleActionTypeEnum.ITMAddOrUpdatePerson, MHModule.CMDB,
                persons.Skip(i * 100).Take(100).ToList());
        }
    }

    /// <summary>
    /// Saves each user group and returns its parameters in the same order as the groups processed.
    /// </summary>
    private async Task<List<UserGroupAddOrUpdateParams>> SaveUserGroupsToDatabase(List<IDomainUserGroup> userGroups)
    {
        var result = new List<UserGroupAddOrUpdateParams>();
        List<IDomainUserGroup> filteredUserGroups;
        // Unless groups without members are allowed, only groups that have members are saved.
        if (configuration.AdvancedOptions.SynchronizeUserGroupsWithoutMembers)
        {
            filteredUserGroups = userGroups.ToList();
        }
        else
        {
            filteredUserGroups = await GetUserGroupsWithMembers(userGroups);
        }

        var processedGroupsCount = 0;

        var userGroupMappings = configuration.GetFieldMappings(USER_GROUP_OBJECT_NAME);
        // Whether an organizational structure mapping exists is recorded first, then the mapping
        // is removed so the generic field mapping does not handle it.
        var existOrganizationalStructureMapping =
            userGroupMappings.Any(x => x.DomainField == USER_GROUP_ORGANIZATIONAL_STRUCTURE_PROPERTY_NAME);
        // we must remove it because the mapping is not a field of the UserGroup entity (it is an entity property), perhaps in the future we can do the organizational structure with the same methods used by person and contact
        userGroupMappings.RemoveAll(x =>
            x.DomainField == USER_GROUP_ORGANIZATIONAL_STRUCTURE_PROPERTY_NAME);

        foreach (var userGroup in filteredUserGroups)
        {
            result.Add(await UpdateUserGroup(userGroup, userGroupMappings, existOrganizationalStructureMapping));
            // The count is checked before it is incremented, so the log fires after the 1st,
            // 101st, 201st group and so on, reporting 0, 100, 200.
            if (processedGroupsCount % 100 == 0)
            {
                LogDebug($"Processed groups {processedGroupsCount}.");
            }

            processedGroupsCount += 1;
        }

        return result;
    }
}
