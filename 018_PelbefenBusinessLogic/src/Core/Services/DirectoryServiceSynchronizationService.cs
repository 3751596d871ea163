/*
 * Runs one directory-service synchronization for an organization, pulling organizational units,
 * users, user groups, workstations and configuration items from the directory and writing them
 * into the data context. SynchronizeOrganization drives a fixed order of stages, each enabled by
 * flags in the loaded configuration. Each stage reads directory objects through a context from
 * CreateADContext, saves them, and usually commits before the next stage, so later stages can find
 * rows written by earlier ones. Instance fields such as configuration, domainController, the role
 * and CI type ids, dictionaries and lookups are filled at the start of a run and shared with the
 * other partial parts. A synchronization record is committed at the start and completed at the end
 * with an end date and the serialized result.
 */
using System.DirectoryServices.AccountManagement;
using Kendo.Mvc.Extensions;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.BusinessLogic.Services.HelpDesk;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DevicesDiscovery.Domain;
using Pelbefen.DevicesDiscovery.Domain.Infrastructure;
using Pelbefen.Domain.Entities.Synchronization;
using Pelbefen.Shared;
using Pelbefen.Shared.Domain;
using Pelbefen.Shared.Domain.Discovery;

namespace Pelbefen.BusinessLogic.Core.Services
{
    public partial class DirectoryServiceSynchronizationService
    {
        /// <summary>
        /// Shared data context behind every repository call and CommitAsync in this class; GetOUs,
        /// GetUsers and GetUserGroups declare a local directory context with the same name that
        /// hides this field inside those methods.
        /// </summary>
        private readonly DataAccess.Core.Context.DAOContext context;

        /// <summary>
        /// Logger property
        /// </summary>
        private readonly ILogger logger;

        /// <summary>
        /// Resolved with GetService, which yields null when ICallingUserService is not registered
        /// in the provider.
        /// </summary>
        private readonly ICallingUserService userService;

        private readonly IServiceProvider serviceProvider;

        /// <summary>
        /// Created once per instance by either constructor and serialized to JSON into the
        /// synchronization record at the end of SynchronizeOrganization, so it holds whatever
        /// stages added to it during the run.
        /// </summary>
        private readonly Shared.DirectoryService.DirectoryServiceSynchronizationResult synchronizationResult;

        /// <summary>
        /// Supplied directly by the first constructor, or resolved from the service provider by the
        /// second.
        /// </summary>
        private readonly LdapDiscoveryContextFactory discoveryContextFactory;

        /// <summary>
        /// Person property keys treated as standard field mappings, built from the constants
        /// declared at the end of the class.
        /// </summary>
        public string[] PERSON_STANDARD_FIELD_MAPPINGS = 
        [
            PERSON_FIRST_NAME_PROPERTY_NAME,
            PERSON_LAST_NAME_PROPERTY_NAME,
            PERSON_THUMBNAIL_PHOTO_PROPERTY_NAME,
            PERSON_DISPLAY_NAME_PROPERTY_NAME,
            PERSON_IDENTIFICATION_NUMBER_PROPERTY_NAME,
        ];

        /// <summary>
        /// Contact property keys treated as standard field mappings, in the same "Object.Property"
        /// form as the person list.
        /// </summary>
        public string[] CONTACT_STANDARD_FIELD_MAPPINGS =
        [
            CONTACT_NAME_PROPERTY_NAME,
            CONTACT_EMAIL_ADDRESS_PROPERTY_NAME,
            CONTACT_PROXY_EMAIL_ADDRESSES_PROPERTY_NAME,
            CONTACT_MOBILE_PHONE_PROPERTY_NAME,
            CONTACT_STATIONARY_PHONE_PROPERTY_NAME,
            CONTACT_ADDRESS_CITY_PROPERTY_NAME,
            CONTACT_ADDRESS_STREET_PROPERTY_NAME,
            CONTACT_ADDRESS_ZIP_CODE_PROPERTY_NAME,
        ];

        /// <summary>
        /// Set by SynchronizeOrganization from the requested configuration id; PrepareFilters and
        /// all Get* readers dereference it, so they must only run after it is loaded.
        /// </summary>
        private Domain.Entities.Synchronization.DirectoryServiceSynchronizationConfiguration configuration;

        /// <summary>
        /// Loaded through the configuration's DomainController navigation; the Get* readers use it
        /// with the null-forgiving operator.
        /// </summary>
        private Domain.Entities.DataSources.DomainController? domainController;

        /// <summary>
        /// Stored from the SynchronizeOrganization argument so the other partial parts can scope
        /// their work to the same organization.
        /// </summary>
        private Guid organizationId;

        private Domain.Entities.Organizations.Organization? organization;

        /// <summary>
        /// Id of the first role with the User_Role system code, looked up once per run.
        /// </summary>
        private Guid userRoleId;

        /// <summary>
        /// Id of the first asset CI type with the Person system code, looked up once per run.
        /// </summary>
        private Guid personCITypeId;

        /// <summary>
        /// Replaced with a new empty dictionary before the person stage on every run;
        /// SaveUsersToDatabase fills it, and the disabling step uses it to tell which persons were
        /// seen.
        /// </summary>
        private Dictionary<string, object> usersLookup;

        /// <summary>
        /// All dictionary definitions, loaded with their Values included so later lookups need no
        /// extra queries.
        /// </summary>
        private List<Domain.Entities.Dictionaries.DictionaryDefinition> dictionaries;

        /// <summary>
        /// Use orgUnitDistinguishedName as key
        /// value: users identification numbers
        /// </summary>
        Dictionary<string, List<string>> orgStructureDistinguishedNamesByIdentificationNumber;
        /// <summary>
        /// Loaded together with the field above only when
        /// AssignLocUnitToPersonBasedOnSameOrgUnitIdentificationNumber is on; otherwise neither is
        /// assigned during the run.
        /// </summary>
        Dictionary<string, List<Guid>> locationUnitIdsByIdentificationNumber;

        /// <summary>
        /// Constructor for callers that already hold an LdapDiscoveryContextFactory; the
        /// calling-user service is still resolved from the provider.
        /// </summary>
        public DirectoryServiceSynchronizationService(DataAccess.Core.Context.DAOContext context, ILogger logger, IServiceProvider serviceProvider, LdapDiscoveryContextFactory ldapDiscoveryContextFactory)
        {
            this.context = context;
            this.logger = logger;
            this.userService = serviceProvider.GetService<ICallingUserService>();
            this.discoveryContextFactory = ldapDiscoveryContextFactory;
            this.serviceProvider = serviceProvider;
            this.synchronizationResult = new Shared.DirectoryService.DirectoryServiceSynchronizationResult();
        }

        /// <summary>
        /// Constructor that resolves the LdapDiscoveryContextFactory from the provider instead;
        /// that yields null if the factory is not registered.
        /// </summary>
        public DirectoryServiceSynchronizationService(DataAccess.Core.Context.DAOContext context, ILogger logger, IServiceProvider serviceProvider)
        {
            this.context = context;
            this.logger = logger;
            this.userService = serviceProvider.GetService<ICallingUserService>();
            this.discoveryContextFactory = serviceProvider.GetService<LdapDiscoveryContextFactory>();
            this.serviceProvider = serviceProvider;
            this.synchronizationResult = new Shared.DirectoryService.DirectoryServiceSynchronizationResult();
        }

        /// <summary>
        /// Main entry point. It prunes old log entries, loads configuration and lookups, records a
        /// start entry, then runs in order OUs, persons, user groups, workstations, person
        /// organization data and configuration items. After that come permission inheritance,
        /// deactivate-person rules, completing the record, and person role marking. It returns true
        /// on completion; failures surface as exceptions rather than false.
        /// </summary>
        public async Task<bool> SynchronizeOrganization(Guid organizationId, Guid adSynchronizationConfigurationId)
        {
            LogDebug("Synchronization started.");

            // DELETE 30 days old logs

            var deletedInDeleteInSynch = await context.DirectoryServiceSynchronization.RemoveOlderThan(DateTime.Now.Date.AddDays(-30), 1000);

            // The cutoff is the local date minus 30 days, and 1000 is passed as the second
            // argument of RemoveOlderThan; a log line is written only when at least one entry was
            // removed.
            if (deletedInDeleteInSynch > 0)
            {
                LogDebug($"Cleaning synchronization log. Removed {deletedInDeleteInSynch} synchronization entries older than 30 days.");
            }
            // GET DOMAIN CONFIGURATIONS

            this.organizationId = organizationId;
            // Takes the first element of the result's Data, so an unknown organization id makes
            // the run fail here, before any directory work begins.
            this.organization = (await context.OrganizationsRepository.GetAsync(this.organizationId)).Data[0];

            // Asking for the DomainController relation makes configuration.DomainController
            // available below; it is used for the directory context and the synchronization
            // record.
            var q = new Utilities.DataQueries.DataQuery() { With = new List<string>() { "DomainController" } };
            var r = await context.DirectoryServiceSynchronizationConfiguration.GetAsync(adSynchronizationConfigurationId, q);
            // First() throws InvalidOperationException when no configuration matches the id.
            this.configuration = r.Data.First();
            var domain = configuration.DomainController;
            this.domainController = domain;

            // PrepareFilters may remove entries from configuration.IncludedOUs itself and returns
            // that same list.
            var filters = PrepareFilters(configuration.IncludedOUs);

            LogIncludedFilters(filters);

            // Both lookups below use First(), so a missing User_Role role or Person CI type stops
            // the run with an exception.
            var userRolesResult = await context.Roles.GetBySystemCode(SystemTypeCode.User_Role);
            this.userRoleId = userRolesResult.Data.First().Id;
            var assetCITypeRes = await context.AssetCITypesRepository.GetBySystemTypeCodeAsync(Shared.AssetManagement.SystemAssetCITypeCode.Person);
            this.personCITypeId = assetCITypeRes.Data.First().Id;
            var dictResul = await context.DictionaryDefinitionRepository.GetAllAsync(new Utilities.DataQueries.DataQuery().AddWith("Values"));

            dictionaries = dictResul.Data;

            // The identification-number maps are only needed for assigning location units to
            // persons, so they are loaded only when that option is set.
            if (configuration.AdvancedOptions.AssignLocUnitToPersonBasedOnSameOrgUnitIdentificationNumber)
            {
                orgStructureDistinguishedNamesByIdentificationNumber = await context.OrganizationalStructuresRepository.GetOrgStructureDistinguishedNamesByIdentificationNumberAsync();
                locationUnitIdsByIdentificationNumber = await context.LocationStructureRepository.GetLocationUnitIdsByIdentificationNumberAsync();
            }

            // START SYNCHRONIZATION
            using (CreateADContext(domain))
            {
                // The same flag also decides whether PrepareFilters dropped nested OU filters, so
                // filter pruning and child search stay consistent.
                var includeChildren = configuration.AdvancedOptions.IncludedOUsAutoCheckChildren;

                // CREATE SYNCH DATE

                var synchronization = new Domain.Entities.Synchronization.DirectoryServiceSynchronization()
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    StartDate = DateTime.UtcNow,
                    DomainControllerId = domain.Id,
                    DirectoryServiceSynchronizationConfigurationId = configuration.Id
                };

                // The start entry is committed immediately because its StartDate is the cutoff
                // later used to find relations and persons changed during this run.
                await context.DirectoryServiceSynchronization.AddAsync(synchronization);
                await context.CommitAsync();

                // SYNCHRONIZE OU

                if (configuration.ObjectsSynchronize.SynchronizeOUs)
                {
                    LogDebug("Organizational units synchronization started.");

                    // All OU filters are read in one pass, and every unit gets the configured OU
                    // identifying property.
                    var ous = GetOUs(filters, includeChildren);

                    LogDebug($"Retrieving {ous?.Count} organizational units.");
                    LogDebug($"Organizational units updating/adding started.");

                    // Units are saved and committed before managed-by, hierarchy and full-path
                    // updates run over the same list.
                    await SaveOrganizationalStructuresToDatabase(ous!);
                    await context.CommitAsync();

                    // Field mappings are requested under the "OrganizationalUnit" object key
                    // defined among the constants below.
                    var mappings = configuration.GetFieldMappings(ORGANIZATIONAL_UNIT_OBJECT_NAME);
                    LogDebug($"Organizational units managed by updating started.");

                    await UpdateOrganizationalUnitsManagedBy(ous, mappings);
                    await context.CommitAsync();

                    LogDebug("Organizational units managed by updating completed.");

                    await UpdateOrganizationalUnitsHierarchy(ous);
                    await context.CommitAsync();

                    LogDebug($"Organizational units updating/adding completed.");

                    LogDebug($"Organizational units full path updating started.");

                    // Returns the organizational structures that are passed to the ITM update when
                    // automatic OU creation or update is enabled.
                    var organizationalStructures = await UpdateOrganizationalUnitsFullPath();

                    LogDebug($"Organizational units full path completed.");

                    LogDebug("ITM organizational units synchronization started.");

                    if (configuration.AdvancedOptions.ITMAutomaticCreationOrUpdatingOUs)
                    {
                        // Runs only when the ITMAutomaticCreationOrUpdatingOUs option is set; the
                        // surrounding log lines are written in either case.
                        await UpdateOrganizationalUnitInITM(organizationalStructures);    
                    }

                    LogDebug("ITM organizational units synchronization completed.");
        }

                // SYNCHRONIZE USERS AND USERLOGINS

                this.usersLookup = new Dictionary<string, object>();

                // Stays an empty list when persons are not synchronized, and is then passed as
                // such to the later organization update.
                List<ITMBaseAction.ResourceAddOrUpdateParams> personResources = new List<ITMBaseAction.ResourceAddOrUpdateParams>();

                if (configuration.ObjectsSynchronize.SynchronizePersons)
                {
                    LogDebug("Users synchronization started.");

                    var users = GetUsers(filters, includeChildren);

                    LogDebug($"Retrieving {users?.Count} users.");
                    LogDebug($"Users updating/adding started.");

                    // Saves the users and fills usersLookup, and returns resource parameters that
                    // UpdateUsersOrganization receives in the later person stage.
                    personResources = await SaveUsersToDatabase(users!, usersLookup);
                    await context.CommitAsync();

                    LogDebug($"Users updating/adding completed.");

                    LogDebug($"Person contact relations updating/adding started.");

                    // Contact relations and CI relations are each committed separately after the
                    // users themselves are committed.
                    await UpdatePersonContactRelations(users);
                    await context.CommitAsync();

                    LogDebug("Person contact relations updating/adding completed.");

                    LogDebug($"Person configuration item relations updating/adding started.");

                    await UpdatePersonCIRelations(users);
                    await context.CommitAsync();

                    LogDebug("Person configuration item relations updating/adding completed.");

                    if (configuration.AdvancedOptions.MarkNotSynchronizedPersonsAndUserLoginsAsDisabled)
                    {
                        // Receives the lookup filled during this run to decide which persons, user
                        // logins and contacts count as not synchronized.
                        await MarkNotSynchronizedPersonsUserLoginsAndContactsAsDisabled(usersLookup);
                    }

        }

                // SYNCHRONIZE USERGROUPS

                if (configuration.ObjectsSynchronize.SynchronizeUserGroups)
                {
                    // Returns the group parameters used both for disabling unsynchronized groups
                    // and for the ITM update.
                    var userGroupParams = await SynchronizeUserGroups(filters, includeChildren);

                    if (configuration.AdvancedOptions.MarkNotSynchronizedUserGroupsAsDisabled)
                    {
                        await MarkNotSynchronizedUserGroupsAsDisabled(userGroupParams);
                    }

                    // UPDATE USERGROUPS IN ITM

                    if (configuration.AdvancedOptions.ITMAutomaticCreationOrUpdatingUserGroups && userGroupParams.Count > 0)
                    {
                        // Skipped when no groups were returned, even if automatic ITM group
                        // updates are enabled.
                        await UpdateUserGroupsInITM(userGroupParams);
                    }
      }

                // SYNCHRONIZE WORKSTATIONS

                if (configuration.ObjectsSynchronize.SynchronizeWorkstations)
                {
                    LogDebug("Workstations synchronization started.");

                    // Workstations are read from the directory before the disabling step, which
                    // receives this list.
                    var workstations = GetWorkstations(filters, includeChildren);

                    if (configuration.AdvancedOptions.MarkNotSynchronizedDomainPCsAsDisabled) 
                    {
                        // Disabling runs before the save below and is given the freshly read
                        // workstation list.
                        await MarkNotSynchronizedWorkstationsAsDisabled(workstations);
                    }

                    // Returns the saved PCs, which become the base list for the ITM update.
                    var pcs = await TrySaveWorkstationsToDatabase(workstations!);
                    await context.CommitAsync();


                    LogDebug("Workstations synchronization completed.");

                    // UPDATE WORKSTATION IN ITM
                    if (configuration.AdvancedOptions.ITMAutomaticCreationOrUpdatingDomainPCs)
                    {
                        LogDebug("ITM domain PCs synchronization started.");


                        // Currently disabled workstations are appended so the ITM update covers
                        // them as well as the ones just saved.
                        pcs.AddRange(await GetAllDisabledWorkstations());

                        await UpdateDomainPCsInITM(pcs);

                        LogDebug("ITM domain PCs synchronization completed.");

                    }
                }

                // SYNCHRONIZE PERSON ORGANIZATION INFO (OU, ORGANIZATION POSITION etc.)

                if (configuration.ObjectsSynchronize.SynchronizePersons)
                {
                    LogDebug($"Organization persons synchronization started.");

                    // Users are read from the directory a second time here, after OUs, groups and
                    // workstations have been saved, and that fresh list drives the organization
                    // update.
                    var user = GetUsers(filters, includeChildren);

                    LogDebug($"Retrieving {user?.Count} users.");
                    LogDebug($"Organization persons updating started.");

                    // Combines the new user list with personResources from the first person stage
                    // and returns the persons handed to the ITM update.
                    var persons = await UpdateUsersOrganization(user, personResources);

                    await context.CommitAsync();

                    LogDebug($"Organization persons updating completed.");

                    LogDebug("ITM users ou synchronization started.");

                    if (configuration.AdvancedOptions.ITMAutomaticCreationOrUpdatingPersons)
                    {
                        await UpdateUsersInITM(persons);
                    }

                    LogDebug("ITM users ou synchronization completed.");
                }

                if (configuration.ObjectsSynchronize.SynchronizeConfigurationItems)
                {
                    // Configuration items are synchronized with the same pruned filters and child
                    // setting as the other object types.
                    await SynchronizeConfigurationItems(filters, includeChildren);
                }

                // Reads a global configuration flag, defaulting to false when the key is absent.
                var enabledUserGroupPermissionSharingForPesonRelation = await context.Configuration.GetBoolValue(ConfigurationKey.InheritingAccessPermissionRelationsForPersonFromUserGroupsEnabled, false);

                if (enabledUserGroupPermissionSharingForPesonRelation)
                {
                    // Uses the run's StartDate to find member-of relations created or disabled
                    // during this synchronization.
                    await InheriteAccessPermissionRelationsFromUserGroupsToPersons(synchronization);
                }

                // Called on every run regardless of which object types were enabled.
                await InvokeDeactivatePersonEventForPersonsIfRequired(synchronization);

                // The start entry is reloaded by id and edited with its end date and result, then
                // committed.
                var updatableS = (await context.DirectoryServiceSynchronization.GetAsync(synchronization.Id)).Data[0];

                updatableS.EndDate = DateTime.UtcNow;
                // Serializes the accumulated result object with Newtonsoft.Json into the record's
                // SynchronizationResult text.
                updatableS.SynchronizationResult = Newtonsoft.Json.JsonConvert.SerializeObject(synchronizationResult);

                await context.DirectoryServiceSynchronization.EditAsync(updatableS);

                await context.CommitAsync();


                if (configuration.ObjectsSynchronize.SynchronizePersons)
                {
                    LogDebug($"Person agent marking service started.");

                    // Person role marking runs only after the synchronization record has been
                    // completed and committed, and only when persons are synchronized.
                    var personRoleMarkingService = new PersonRoleMarkingService(context);
                    await personRoleMarkingService.Synchronize(); // synchronize person role


                    LogDebug($"Person agent marking service completed.");

                }


                LogDebug("Synchronization completed.");
                return true;
            }
        }

        /// <summary>
        /// Reads user groups, saves and commits them, then updates and commits their CI relations,
        /// and returns the parameters from the save step.
        /// </summary>
        public async Task<List<ITMBaseAction.UserGroupAddOrUpdateParams>> SynchronizeUserGroups(List<string> filters, bool includeChildren)
        {
            LogDebug("User groups synchronization started.");

            var groups = GetUserGroups(filters, includeChildren);

            LogDebug($"Retrieving {groups?.Count} user groups.");
            LogDebug($"User groups updating/adding started.");

            var userGroupResult = await SaveUserGroupsToDatabase(groups!);
            await context.CommitAsync();

            LogDebug($"User groups updating/adding completed.");

            await UpdateUserGroupCIRelations(groups);
            await context.CommitAsync();



            return userGroupResult;

        }

        /// <summary>
        /// Reads configuration items under the given filters and saves them; relation updates and
        /// their commit happen only when AutomaticCreationCIManagedByConfigurationItemRelations is
        /// on.
        /// </summary>
        public async Task SynchronizeConfigurationItems(List<string> filters, bool includeChildren)
        {
            LogDebug("Configuration items synchronization started.");

            var configurationItems = GetConfigurationItems(filters, includeChildren);

            LogDebug($"Retrieving {configurationItems?.Count} configuration items.");
            LogDebug($"Configuration items updating/adding started.");

            await SaveConfigurationItemsToDatabse(configurationItems!);

            LogDebug($"Configuration items updating/adding completed.");


            if (configuration.AdvancedOptions.AutomaticCreationCIManagedByConfigurationItemRelations)
            {
                await UpdateConfigurationItemsSyncRelations(configurationItems);
                await context.CommitAsync();
            }
        }


        /// <summary>
        /// Recomputes inherited access permissions for every person whose member-of relation was
        /// created, or disabled, after the run's StartDate. A person in both sets is processed
        /// twice.
        /// </summary>
        public async Task InheriteAccessPermissionRelationsFromUserGroupsToPersons(Domain.Entities.Synchronization.DirectoryServiceSynchronization s)
        {
            var attrService = new Pelbefen.BusinessLogic.Services.CMDB.AttributeService(context, Shared.Common.MHModule.CMDB, Shared.Common.BusinessObjectType.PersonCI);
            var allService = new Pelbefen.BusinessLogic.Services.CMDB.AccessPermissionCIRelationInheriteService(context, serviceProvider, attrService);

            // Get created after last synch

            var personIsUserGroupMemberRelationTypeId = await context.CIRelationTypesRepository.GetRelationIdByCode(SystemCIRelationCode.CIRelation_Is_Member_Of_Contains);
            // The relation type id is nullable and is dereferenced with the null-forgiving
            // operator.
            var createdPersonIds = await context.CIRelationRepository.GetAllParentIdsCreatedAfter(personIsUserGroupMemberRelationTypeId!.Value, s.StartDate);

            foreach (var personId in createdPersonIds)
            {
                await  allService.InheriteForPerson(personId);
            }


            // Get disabled after last synch
            var disabledPersonIds = await context.CIRelationRepository.GetAllParentIdsDisabledAfter(personIsUserGroupMemberRelationTypeId!.Value, s.StartDate); 
            foreach (var personId in disabledPersonIds)
            {
                await allService.InheriteForPerson(personId);
            }
        }

        /// <summary>
        /// Fires the DeactivatePerson rules once for each person disabled after the run's
        /// StartDate, passing a Person that carries only its Id.
        /// </summary>
        public async Task InvokeDeactivatePersonEventForPersonsIfRequired(Domain.Entities.Synchronization.DirectoryServiceSynchronization s)
        {
            var personIds = await context.PersonDAORepository.GetPersonIdsDisabledAfter(s.StartDate);

            foreach (var personId in personIds)
            {
                var rulesInvoker = new RulesInvoker(Shared.EventType.DeactivatePerson, new Domain.Entities.Users.Person() { Id = personId } ,context, serviceProvider);
                    await rulesInvoker.Invoke();
            }
        }

        /// <summary>
        /// When children are included automatically, it drops every filter that contains another
        /// filter as a substring, editing the passed list and returning it. Otherwise the list is
        /// returned unchanged.
        /// </summary>
        private List<string> PrepareFilters(List<string> filters)
        {
            if (!configuration.AdvancedOptions.IncludedOUsAutoCheckChildren)
            {
                return filters;
            }

            // Collected first and removed afterwards, because removing from filters while
            // enumerating it would invalidate the enumeration.
            var shadowing = new List<string>();

            foreach (var filter in filters)
            {
                // Example: filters "OU=A,DC=x" and "OU=B,OU=A,DC=x"; the second contains the
                // first, so it is marked for removal, since a child search from the first covers
                // it. Identical strings are excluded by the inequality check, so exact duplicates
                // both stay.
                shadowing.AddRange(filters.Where(x => x.Contains(filter) && x != filter).ToList());
            }

            foreach (var shadow in shadowing)
            {
                // Remove deletes one occurrence per call, so a filter marked once for each parent
                // that contains it is removed as many times.
                filters.Remove(shadow);
            }
            return filters;
        }

        /// <summary>
        /// Reads organizational units for each filter, then stamps each with the configured OU
        /// identifying property.
        /// </summary>
        private List<IDomainOrganizationalUnit> GetOUs(List<string> filters, bool includeChildren)
        {
            var ous = new List<IDomainOrganizationalUnit>();

            // The directory context is disposed when the method returns, because of the using
            // declaration.
            using var context = CreateADContext(domainController!);

            foreach (var filter in filters)
            {
                // Passes 2 as the depth argument when children are included and 0 otherwise,
                // unlike the user and group readers, which pass 1. Results from every filter are
                // appended without de-duplication.
                ous.AddRange(context.GetNodeOrganizationUnits(filter, includeChildren ? 2 : 0, configuration.ObjectFilters.FilterOUs));
            }

            var property = new DirectoryServiceIdentifyingProperty()
            {
                Name = configuration.ObjectsIdentification.IdentificationOUs.Name,
                DataType = configuration.ObjectsIdentification.IdentificationOUs.DataType
            };

            // One identifying-property instance is shared by every returned unit.
            ous.ForEach(x => x.IdentifyingProperty = property);

            return ous;
        }

        /// <summary>
        /// Reads users for each filter with the configured user filter, then stamps each with the
        /// configured user identifying property.
        /// </summary>
        private List<IDomainUser> GetUsers(List<string> filters, bool includeChildren)
        {
            var users = new List<IDomainUser>();

            using var context = CreateADContext(domainController!);

            foreach (var filter in filters)
            {
                // Passes 2 when children are included and 1 otherwise; results from every filter
                // are concatenated.
                users.AddRange(context.GetNodeUsers(filter, configuration.ObjectFilters.FilterUsers, includeChildren ? 2 : 1));
            }

            var property = new DirectoryServiceIdentifyingProperty()
            {
                Name = configuration.ObjectsIdentification.IdentificationUsers.Name,
                DataType = configuration.ObjectsIdentification.IdentificationUsers.DataType
            };

            // Every returned user shares the same identifying-property instance.
            users.ForEach(x => x.IdentifyingProperty = property);

            return users;
        }

        /// <summary>
        /// Reads user groups for each filter with the configured group filter, then stamps each
        /// with the configured group identifying property.
        /// </summary>
        private List<IDomainUserGroup> GetUserGroups(List<string> filters, bool includeChildren)
        {
            var groups = new List<IDomainUserGroup>();

            using var context = CreateADContext(domainController!);

            foreach (var filter in filters)
            {
                // Depth argument and concatenation work as in GetUsers.
                groups.AddRange(context.GetNodeUserGroups(filter, configuration.ObjectFilters.FilterGroups, includeChildren ? 2 : 1));
            }

            var property = new DirectoryServiceIdentifyingProperty()
            {
                Name = configuration.ObjectsIdentification.IdentificationGroups.Name,
                DataType = configuration.ObjectsIdentification.IdentificationGroups.DataType
            };

            groups.ForEach(x => x.IdentifyingProperty = property);

            return groups;
        }

        // Constants and search filters

        public const string DIRECTORY_SERVICE_PROVIDER_NAME = "DirectoryService";
        /// <summary>
        /// Object and "Object.Property" keys under which field mappings are looked up, as
        /// GetFieldMappings does with the OU key.
        /// </summary>
        public const string ORGANIZATIONAL_UNIT_OBJECT_NAME = "OrganizationalUnit";
        public const string ORGANIZATIONAL_UNIT_MANAGED_BY_PROPERTY_NAME = "OrganizationalUnit.ManagedBy";
        public const string PERSON_OBJECT_NAME = "Person";
        public const string CONTACT_OBJECT_NAME = "Contact";
        public const string ORGANIZATION_PERSON_OBJECT_NAME = "OrganizationPerson";
        public const string ORGANIZATION_PERSON_MANAGER_PROPERTY_NAME = "OrganizationPerson.Manager";
        public const string ORGANIZATION_PERSON_STRUCTURE_PROPERTY_NAME = "OrganizationPerson.OrganizationalStructure";
        public const string USER_LOGIN_OBJECT_NAME = "UserLogin";
        public const string USER_LOGIN_USER_NAME_PROPERTY_NAME = "UserLogin.Username";
        public const string USER_LOGIN_DISABLED_PROPERTY_NAME = "UserLogin.Disabled";
        public const string USER_GROUP_OBJECT_NAME = "UserGroup";
        public const string USER_GROUP_MANAGED_BY_PROPERTY_NAME = "UserGroup.ManagedBy";
        public const string USER_GROUP_ORGANIZATIONAL_STRUCTURE_PROPERTY_NAME = "UserGroup.OrganizationalStructure";
        public const string WORKSTATION_OBJECT_NAME = "Workstation";
        public const string CONFIGURATION_ITEM_OBJECT_NAME = "ConfigurationItem";
        public const string CONFIGURATION_ITEM_MANAGED_BY_PROPERTY_NAME = "ConfigurationItem.ManagedBy";
        public const string WORKSTATION_MANAGED_BY_PROPERTY_NAME = "Workstation.ManagedBy";
        public const string WORKSTATION_ORGANIZATIONAL_STRUCTURE_PROPERTY_NAME = "Workstation.OrganizationalStructure";
        public const string PERSON_FIRST_NAME_PROPERTY_NAME = "Person.FirstName";
        public const string PERSON_LAST_NAME_PROPERTY_NAME = "Person.LastName";
        public const string PERSON_THUMBNAIL_PHOTO_PROPERTY_NAME = "Person.ThumbnailPhoto";
        public const string PERSON_DISPLAY_NAME_PROPERTY_NAME = "Person.DisplayName";
        public const string PERSON_IDENTIFICATION_NUMBER_PROPERTY_NAME = "Person.IdentificationNumber";
        public const string PERSON_NAME_PROPERTY_NAME = "Person.Name";
        public const string PERSON_DISABLED_PROPERTY_NAME = "Person.Disabled";
        public const string CONTACT_NAME_PROPERTY_NAME = "Contact.Name";
        public const string CONTACT_EMAIL_ADDRESS_PROPERTY_NAME = "Contact.EmailAddress";
        public const string CONTACT_PROXY_EMAIL_ADDRESSES_PROPERTY_NAME = "Contact.ProxyEmailAddresses";
        public const string CONTACT_MOBILE_PHONE_PROPERTY_NAME = "Contact.MobilePhone";
        public const string CONTACT_STATIONARY_PHONE_PROPERTY_NAME = "Contact.StationaryPhone";
        public const string CONTACT_ADDRESS_CITY_PROPERTY_NAME = "Contact.AddressCity";
        public const string CONTACT_ADDRESS_STREET_PROPERTY_NAME = "Contact.AddressStreet";
        public const string CONTACT_ADDRESS_ZIP_CODE_PROPERTY_NAME = "Contact.AddressZipCode";
        public const string CONTACT_DISABLED_PROPERTY_NAME = "Contact.Disabled";
        /// <summary>
        /// Name of the directory attribute holding account control flags.
        /// </summary>
        public const string USER_ACCOUNT_CONTROL = "userAccountControl";

        private const string DIRECTORY_SERVICE_SYNCHRONIZATION_SERVICE = "DirectoryServiceSynchronizationService";

        private string _GROUP_NAME = "158Informatyka-Kierownik-ITSM";
    }

}
