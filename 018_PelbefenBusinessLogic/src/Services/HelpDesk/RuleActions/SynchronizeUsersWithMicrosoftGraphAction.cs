/*
 * Mirrors the users and administrative units of a Microsoft Graph directory into one organization,
 * or, when the action is queued, stores its parameters as a scheduled queue entry instead.
 * DoActionAsync downloads all users and units before it writes anything. It then saves the units
 * as organizational structures and commits, and rebuilds their full path names one level at a time
 * from the roots. Next, for each user it upserts the person, organization assignment, identity,
 * login, contact and contact relation, and commits again. Last, it assigns each unit's members to
 * the matching structure. The unit-id-to-structure-id dictionary from the first phase links it to
 * that last phase, and the last phase only finds persons saved by the per-user phase.
 */
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Credentials;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.ExternalCommunication.MicrosoftGraph;
using Pelbefen.Shared;
using Pelbefen.Shared.Credentials;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    /// <summary>
    /// Rule action with two entry points: DoActionAsync runs the synchronization now, and
    /// AddToQueueAsync defers it. One DAOContext is shared by every step, so each CommitAsync saves
    /// everything added or edited since the previous commit.
    /// </summary>
    public class SynchronizeUsersWithMicrosoftGraphAction : IRuleAction
    {
        private readonly DAOContext context;
        private readonly ILogger logger;

        /// <summary>
        /// Supplies OrganizationId, CredentialId and IsQueuable. AddToQueueAsync serializes the
        /// whole object into the queue entry, so any property added here is stored with queued runs
        /// too.
        /// </summary>
        protected SynchronizeUsersWithMicrosoftGraphActionParams _params { get; private set; }

        /// <summary>
        /// Identifies the rule action definition read when queuing. RuleId may be null and is
        /// copied to the queue entry unchanged.
        /// </summary>
        private Guid RuleActionId { get; set; }
        private Guid? RuleId { get; set; }
        public bool IsQueuable { get; set; }

        public async Task AddToQueueAsync()
        {
            // The definition is expected to exist: its Id, ActionCode, Name and Module are copied
            // into the queue entry below.
            var definition = (await context.RuleActionDefinitionRepository.GetAsync(RuleActionId)).Data.FirstOrDefault();

            var model = new RuleActionQueue()
            {
                Id = Guid.NewGuid(),
                RuleActionDefinitionId = definition.Id,
                ActionCode = definition.ActionCode,
                Name = definition.Name,
                Parameters = JsonConvert.SerializeObject(_params),
                Module = definition.Module,
                Status = (int)ActionExecutionStatusEnum.Scheduled,
                CreatedDate = DateTime.UtcNow,
                RuleDefinitionId = RuleId
            };

            // Committed at once, so the entry is saved even if the caller never commits the
            // context.
            await context.RuleActionQueueRepository.AddAsync(model);
            await context.CommitAsync();
        }

        public SynchronizeUsersWithMicrosoftGraphAction(SynchronizeUsersWithMicrosoftGraphActionParams _params, DAOContext context, Guid ruleActionId, Guid? ruleId, ILogger logger)
        {
            this._params = _params;
            this.context = context;
            // IsQueuable starts from the parameter value but stays publicly settable afterwards.
            this.IsQueuable = _params.IsQueuable;
            RuleActionId = ruleActionId;
            RuleId = ruleId;
            this.logger = logger;
        }

        public async Task DoActionAsync()
        {
            // Groups every log entry of one run under one scope, which is disposed when the method
            // exits.
            using var log = logger.BeginScope("Microsoft Graph Directory Synchronization");
            try
            {
                logger.LogInformation("Starting");
                // Every structure and assignment below is written under this organization, so the
                // check runs before any Graph or database work.
                if (_params.OrganizationId == null)
                {
                    logger.LogError("Failed, OrganizationId cannot be null");
                    throw new ArgumentException("OrganizationId cannot be null");
                }

                var credential = (await context.CredentialRepository.GetAsync(_params.CredentialId)).Data.FirstOrDefault();
                // The stored setting must be the integer code of a LanguageCode, because it is
                // parsed with int.Parse. When the key is absent, the numeric value of EN_US is
                // passed as the fallback. New persons get this language.
                var defaultLanguageString = await context.Configuration.GetValueByKey(ConfigurationKey.LocalizationApplicationDefaultLanguage, ((int)LanguageCode.EN_US).ToString(), null);
                var defaultLanguage = (LanguageCode)int.Parse(defaultLanguageString);
                if (credential == null)
                {
                    logger.LogError($"Cannot find credential {_params.CredentialId}");
                    throw new Exception($"Cannot find credential {_params.CredentialId}");
                }

                // Read once per run. When it is null, identities created below get no role.
                var userRole = await context.Roles.GetRoleIdBySystemCode(SystemTypeCode.User_Role);

                // The stored credential is read as Microsoft OAuth data. Every Graph call in this
                // run goes through the service built from it.
                var credentialData = credential.GetCredentialData<MicrosoftOAuthCredentialData>();
                var service = new MicrosoftGraphDirectoryService(credentialData);

                try
                {
                    // Both lists are downloaded before any write, so a failure in either download
                    // leaves the database untouched. Each catch adds a hint to the log and
                    // rethrows with the original stack.
                    List<Microsoft.Graph.Models.User> users;
                    List<Microsoft.Graph.Models.AdministrativeUnit> ous;
                    try
                    {
                        users = await service.GetUsers();
                        logger.LogInformation($"Downloaded {users.Count} users");
                    }
                    catch (Exception ex)
                    {
                        logger.LogError("Cannot load users, check authentication scopes and token validity. " + ex.Message);
                        throw;
                    }

                    try
                    {
                        ous = await service.GetAdministrativeUnits();
                        logger.LogInformation($"Downloaded {ous.Count} organizational units");
                    }
                    catch (Exception ex)
                    {
                        logger.LogError("Cannot load organizational units, check authentication scopes and token validity. " + ex.Message);
                        throw;
                    }


                    logger.LogInformation("Save organizational structures to database");
                    // Committed before the path step, which reloads the organization's structures
                    // through the repository instead of using the tracked entities.
                    var lookup = await SaveOrganizationalStructuresToDatabase(ous);
                    await context.CommitAsync();

                    logger.LogInformation("Update organizational structures full path");
                    await UpdateOrganizationalUnitsFullPath();
                    await context.CommitAsync();

                    //SAVE USERS to context
                    foreach (var item in users)
                    {
                        if (item.GivenName != null)
                        {
                            // Persons are matched by the Graph object id stored as ExternalKey. An
                            // existing person is edited only when the first, last or display name
                            // differs, so unchanged users cause no write.
                            var person = await context.PersonDAORepository.GetPersonByExternalKey(item.Id);
                            if (person == null)
                            {
                                person = new Person()
                                {
                                    Id = Guid.NewGuid(),
                                    DralaDexId = context.DralaDexId,
                                    ExternalKey = item.Id,
                                    DisplayName = item.DisplayName,
                                    FirstName = item.GivenName ?? "",
                                    LastName = item.Surname ?? "",
                                    Language = defaultLanguage,
                                };

                                await context.PersonDAORepository.AddAsync(person);
                                logger.LogInformation("Added person " + (item?.Mail ?? item?.UserPrincipalName));
                            }
                            else if (person.FirstName != item.GivenName || person.LastName != item.Surname || person.DisplayName != item.DisplayName)
                            {
                                person.DisplayName = item.DisplayName;
                                person.FirstName = item.GivenName;
                                person.LastName = item.Surname;
                                await context.PersonDAORepository.EditAsync(person);
                                logger.LogInformation("Updated person " + (item?.Mail ?? item?.UserPrincipalName));
                            }

                            // CreateOrganizationPerson runs for every user, new or existing, so
                            // each user costs one Graph manager request. For an existing
                            // assignment, only ManagerId is taken from the new object and the rest
                            // is discarded. For example, a stored ManagerId of null and a manager
                            // now resolved to person X leads to an edit setting X.
                            var existingOrgPerson = await context.OrganizationPersonRepository.GetOrganizationPerson(_params.OrganizationId.Value, person.Id);
                            var orgPerson = await CreateOrganizationPerson(service, person, item);
                            if (existingOrgPerson == null)
                            {
                                await context.OrganizationPersonRepository.AddAsync(orgPerson);
                                logger.LogInformation("Added person organization assigment " + (item?.Mail ?? item?.UserPrincipalName));
                            }
                            else if (existingOrgPerson.ManagerId != orgPerson.ManagerId)
                            {
                                existingOrgPerson.ManagerId = orgPerson.ManagerId;
                                await context.OrganizationPersonRepository.EditAsync(existingOrgPerson);
                                logger.LogInformation("Edited person organization assigment " + (item?.Mail ?? item?.UserPrincipalName) + ", updated manager");
                            }

                            // Only the person's first identity is considered. Existing identities
                            // are left as they are; a new one is created only when the person has
                            // none.
                            var identities = await context.UserIdentityRepository.GetAllForPersonAsync(person.Id, new DataQuery().AddWith(nameof(UserIdentity.UserIdentityRole)));
                            var identity = identities.Data.FirstOrDefault();
                            if (identity == null)
                            {
                                // The nested Person carries only the existing person's Id, so the
                                // identity points at the person already added or loaded above.
                                identity = new UserIdentity()
                                {
                                    Id = Guid.NewGuid(),
                                    DralaDexId = context.DralaDexId,
                                    Person = new Person()
                                    {
                                        Id = person.Id
                                    },
                                    Name = person.FullName,
                                    IsAgentServiceDesk = false
                                };
                                if (userRole != null)
                                    identity.AssignRoles([userRole.Value]);

                                await context.UserIdentityRepository.AddAsync(identity);
                                logger.LogInformation("Added person identity " + (item?.Mail ?? item?.UserPrincipalName));
                            }

                            // Mail takes precedence over UserPrincipalName throughout, so a user
                            // without Mail is keyed by UPN. The lookup key is upper-cased, while
                            // the change test below compares the stored address with the Graph
                            // value as given.
                            var logins = await context.UserLoginRepository.GetAllByMailAsync((item?.Mail ?? item?.UserPrincipalName).ToUpper(), new DataQuery());
                            var login = logins.Data.FirstOrDefault();
                            if (login == null)
                            {
                                // A new login names the identity found or created above as its
                                // default, and lists it as the login's only identity.
                                login = new UserLogin()
                                {
                                    Id = Guid.NewGuid(),
                                    DralaDexId = context.DralaDexId,
                                    ProviderName = "MicrosoftGraph",
                                    EmailAddress = item.Mail ?? item.UserPrincipalName,
                                    Username = item.Mail ?? item.UserPrincipalName,
                                    DefaultUserIdentityId = identity.Id,
                                    UserIdentity = [identity],
                                };

                                await context.UserLoginRepository.AddAsync(login);
                                logger.LogInformation("Added person login " + (item?.Mail ?? item?.UserPrincipalName));
                            }
                            else if (login.EmailAddress != (item?.Mail ?? item?.UserPrincipalName))
                            {
                                login.EmailAddress = item.Mail ?? item.UserPrincipalName;
                                login.Username = item.Mail ?? item.UserPrincipalName;
                                await context.UserLoginRepository.EditAsync(login);
                                logger.LogInformation("Updated person login " + (item?.Mail ?? item?.UserPrincipalName));
                            }

                            // Contacts are matched by the same Graph object id as persons.
                            var contact = await context.ContactRepository.GetContactByExternalKey(item.Id);
                            if (contact == null)
                            {
                                contact = CreateContact(item);

                                await context.ContactRepository.AddAsync(contact);
                                logger.LogInformation("Added person contact " + (item?.Mail ?? item?.UserPrincipalName));
                            }
                            else
                            {
                                // A candidate contact is built from the Graph data and compared
                                // field by field; its own Id is new on each call, so Id is left
                                // out of the comparison. The stored contact is edited only if at
                                // least one of the nine fields differs.
                                var newContact = CreateContact(item);
                                if (contact.EmailAddress != newContact.EmailAddress
                                    || contact.Name != newContact.Name
                                    || contact.MobilePhone != newContact.MobilePhone
                                    || contact.StationaryPhone != newContact.StationaryPhone
                                    || contact.AddressCity != newContact.AddressCity
                                    || contact.AddressProvince != newContact.AddressProvince
                                    || contact.AddressCountry != newContact.AddressCountry
                                    || contact.AddressZipCode != newContact.AddressZipCode
                                    || contact.AddressStreet != newContact.AddressStreet)
                                {
                                    contact.EmailAddress = newContact.EmailAddress;
                                    contact.Name = newContact.Name;
                                    contact.MobilePhone = newContact.MobilePhone;
                                    contact.StationaryPhone = newContact.StationaryPhone;
                                    contact.AddressCity = newContact.AddressCity;
                                    contact.AddressProvince = newContact.AddressProvince;
                                    contact.AddressCountry = newContact.AddressCountry;
                                    contact.AddressZipCode = newContact.AddressZipCode;
                                    contact.AddressStreet = newContact.AddressStreet;

                                    await context.ContactRepository.EditAsync(contact);
                                    logger.LogInformation("Updated person contact " + (item?.Mail ?? item?.UserPrincipalName));
                                }
                            }

                            // Checked on every run, so a rerun does not create a second relation
                            // between the same person and contact.
                            var exists = await context.ContactRelationRepository.ExistsPersonContact(person.Id, contact.Id);
                            if (!exists)
                            {
                                logger.LogInformation("Added person contact relation " + (item?.Mail ?? item?.UserPrincipalName));
                                var relation = CreateContactRelation(person, contact);
                                await context.ContactRelationRepository.AddAsync(relation);
                            }
                        }
                    }

                    // Saves the persons added above before the membership pass looks them up by
                    // external key.
                    await context.CommitAsync();

                    logger.LogInformation("Update users organizational structures assigment");
                    // Runs after the per-user phase because it skips any member that has no
                    // person.
                    await UpdateUsersOrganization(service, users, ous, lookup);

                    await context.CommitAsync();

                    logger.LogInformation("Finished");
                }
                catch (Exception ex)
                {
                    // Any failure after the downloads is logged with its exception and rethrown.
                    // Changes committed in earlier phases stay in the database.
                    logger.LogError(ex, "Error!");
                    throw;
                }
            }
            finally
            {

            }
        }

        private async Task<Dictionary<string, Guid>> SaveOrganizationalStructuresToDatabase(List<Microsoft.Graph.Models.AdministrativeUnit> organizationalUnits)
        {
            // Maps the Graph unit id to the structure Id recorded after the add or edit. TryAdd
            // keeps the first entry if a unit id appears twice.
            var lookup = new Dictionary<string, Guid>();
            foreach (var ou in organizationalUnits)
            {
                // Units are matched by the Graph id stored in DirectoryServiceObjectId. An
                // existing structure is loaded untracked, overwritten field by field and handed to
                // EditAsync.
                var existing = await context.OrganizationalStructuresRepository.GetByDomainObjectIdAsNoTrackingAsync(ou.Id);
                var organizationalStructure = existing.Data.FirstOrDefault();
                var isNew = organizationalStructure == null;
                if (isNew)
                {
                    organizationalStructure = new OrganizationalStructure();
                }
                // Reassigns each matched structure to the current organization. DisplayName fills
                // both Name and DirectoryServiceDn.
                organizationalStructure.OrganizationId = _params.OrganizationId.Value;
                organizationalStructure.DirectoryServiceDn = ou.DisplayName;
                organizationalStructure.Description = ou.Description;
                organizationalStructure.Name = ou.DisplayName;
                organizationalStructure.DirectoryServiceObjectId = ou.Id.ToString();
                if (isNew)
                {
                    logger.LogInformation("Adding organizational unit: " + ou.DisplayName);
                    await context.OrganizationalStructuresRepository.AddAsync(organizationalStructure);
                }
                else
                {
                    await context.OrganizationalStructuresRepository.EditAsync(organizationalStructure);
                }
                lookup.TryAdd(ou.Id, organizationalStructure.Id);
            }
            return lookup;
        }

        private async Task<List<OrganizationalStructure>> UpdateOrganizationalUnitsFullPath()
        {
            var result = new List<OrganizationalStructure>();
            var all = await context.OrganizationalStructuresRepository.GetAllForOrganizationAsNoTrackingAsync(_params.OrganizationId.Value);
            var structures = all.Data;
            // Breadth-first walk that starts with the structures that have no parent. Each pass
            // updates one level, then loads the ids of that level's children. So a parent is
            // always processed before its children, and the loop ends when a level has no
            // children. For root A with child B and grandchild C, the passes are [A], [B], [C],
            // then an empty list.
            List<Guid> _parentIds = structures.Where(x => x.ParentId == null).Select(x => x.Id).ToList();
            while (_parentIds.Count > 0)
            {
                foreach (var id in _parentIds)
                {
                    var parent = await context.OrganizationalStructuresRepository.UpdateFullPathName(id);
                    // The in-memory copy is found only for ids loaded at the start, so structures
                    // added by another process during the walk are updated in the database but
                    // left out of the returned list.
                    var obj = structures.FirstOrDefault(x => x.Id == id);
                    if (obj != null)
                    {
                        // Item2 of the repository result is used as the new full path name.
                        obj.FullPathName = parent.Item2;
                        result.Add(obj);
                    }
                }
                _parentIds = await context.OrganizationalStructuresRepository.GetAllStructureIdsByParentIds(_parentIds);
            }

            return result;
        }

        private async Task UpdateUsersOrganization(MicrosoftGraphDirectoryService service, List<Microsoft.Graph.Models.User> users, List<Microsoft.Graph.Models.AdministrativeUnit> administrativeUnits, Dictionary<string, Guid> ouLookup)
        {
            foreach (var au in administrativeUnits)
            {
                // One Graph request per unit lists its members.
                var tmp = await service.GetMembersAsync(au.Id);
                // When the unit is missing from the lookup, ouId stays Guid.Empty. The assignment
                // then gets no structure, as the check below shows.
                ouLookup.TryGetValue(au.Id, out var ouId);

                foreach (var user in tmp)
                {
                    // Members are matched by Graph object id. Members with no person, such as
                    // users skipped for lacking a given name, are passed over.
                    var person = await context.PersonDAORepository.GetPersonByExternalKey(user.Id.ToString());
                    if (person == null)
                        continue;

                    OrganizationPerson orgPerson = null;
                    if (person != null)
                    {
                        // Picks the person's assignment for this organization, ignoring those for
                        // other organizations.
                        orgPerson = (await context.OrganizationPersonRepository.GetAllForPersonAsync(person.Id, new DataQuery())).Data.FirstOrDefault(p => p.OrganizationId == this._params.OrganizationId);
                    }

                    var update = orgPerson != null;
                    if (orgPerson == null)
                    {
                        orgPerson = new OrganizationPerson();
                        orgPerson.PersonId = person.Id;
                    }

                    // Guid.Empty is stored as null rather than as a structure id. A person listed
                    // in several units is written once per unit, so each later unit overwrites the
                    // structure set by an earlier one.
                    if (ouId != Guid.Empty)
                        orgPerson.OrganizationalStructureId = ouId;
                    else
                        orgPerson.OrganizationalStructureId = null;
                    orgPerson.OrganizationId = this._params.OrganizationId;
                    orgPerson.Department = user.Department;
                    // EmployeeOrgData may be absent, in which case the cost center is cleared.
                    orgPerson.CostCenter = user.EmployeeOrgData?.CostCenter;
                    orgPerson.Location = user.OfficeLocation;
                    orgPerson.JobTitle = user.JobTitle;

                    if (!update)
                        await context.OrganizationPersonRepository.AddAsync(orgPerson);
                    else
                        await context.OrganizationPersonRepository.EditAsync(orgPerson);
                }
            }
        }

        /// <summary>
        /// Create organization assignment for a person, with the manager resolved from the directory
        /// </summary>
        /// <param name="service"></param>
        /// <param name="person">Person must exist in database</param>
        /// <param name="user"></param>
        /// <returns></returns>
        private async Task<OrganizationPerson> CreateOrganizationPerson(MicrosoftGraphDirectoryService service, Person person, Microsoft.Graph.Models.User user)
        {
            // A user with no manager, or a manager with neither Mail nor UPN, gets a null
            // ManagerId without a database lookup.
            var manager = await service.GetManager(user.Id);
            var email = manager?.Mail ?? manager?.UserPrincipalName;

            Guid? managerId = null;
            if (!string.IsNullOrWhiteSpace(email))
            {
                // The manager is resolved to a person by e-mail address, not by Graph object id.
                managerId = await context.PersonDAORepository.GetPersonIdByMail(email);
            }
            return new OrganizationPerson()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                OrganizationId = this._params.OrganizationId,
                PersonId = person.Id,
                ManagerId = managerId
            };
        }

        private Contact CreateContact(Microsoft.Graph.Models.User item)
        {
            // Mail takes precedence over UserPrincipalName, only the first business phone is kept
            // as the stationary phone, and State goes to AddressProvince. Each call creates a new
            // Id, which is used only when the contact is added.
            return new Contact()
            {
                Id = Guid.NewGuid(),
                ExternalKey = item.Id,
                Name = item.DisplayName,
                EmailAddress = item.Mail ?? item.UserPrincipalName,
                MobilePhone = item.MobilePhone,
                StationaryPhone = item.BusinessPhones?.FirstOrDefault(),
                AddressCity = item.City,
                AddressProvince = item.State,
                AddressCountry = item.Country,
                AddressZipCode = item.PostalCode,
                AddressStreet = item.StreetAddress,
                DralaDexId = context.DralaDexId,
            };
        }

        private static ContactRelation CreateContactRelation(Person person, Contact contact)
        {
            // Links a person and a contact, stamped with the current UTC time.
            return new ContactRelation()
            {
                Id = Guid.NewGuid(),
                ContactId = contact.Id,
                PersonId = person.Id,
                CreatedDate = DateTime.UtcNow
            };
        }
    }
}
