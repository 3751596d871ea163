/*
 * Pulls users and organizational units from a Google Workspace directory with a stored OAuth
 * credential and mirrors them into the local database for one organization. DoActionAsync drives
 * the work in phases and commits the shared context after each one. First the units are upserted
 * and a path-to-id lookup is built, then parent links and full path names are rebuilt. Next, each
 * downloaded user with a family name is matched to a Person, by email or by Google user id as the
 * params choose, and that person's record, organization assignment, identity, login, contact and
 * contact relation are added or updated. A later pass sets each person's organizational unit and
 * job details, and a final repository call updates account status from the active user ids and
 * emails; instead of running, the action can also be serialized into the action queue.
 */
#pragma warning disable CS0168
using System.Collections.Generic;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Credentials;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.ExternalCommunication.GoogleApi;
using Pelbefen.Shared;
using Pelbefen.Shared.Credentials;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Utilities.DataQueries;
using Newtonsoft.Json;
using Google.Apis.Admin.Directory.directory_v1.Data;
using Microsoft.Extensions.Logging;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    /// <summary>
    /// Synchronize google workspace users
    /// </summary>
    public class SynchronizeUsersWithGoogleWorkspaceAction : IRuleAction
    {
        /// <summary>
        /// Shared by every method; all repository reads and writes go through it, and changes are
        /// persisted only at the CommitAsync calls.
        /// </summary>
        private readonly DAOContext context;
        private readonly ILogger logger;

        /// <summary>
        /// Selects the organization, credential and user matching mode, and carries the queue flag;
        /// AddToQueueAsync serializes this object as it stands.
        /// </summary>
        protected SynchronizeUsersWithGoogleWorkspaceActionParams _params { get; private set; }

        public SynchronizeUsersWithGoogleWorkspaceAction(
            SynchronizeUsersWithGoogleWorkspaceActionParams _params,
            DAOContext context,
            Guid ruleActionId,
            Guid? ruleId,
            ILogger logger)
        {
            // The constructor only stores its arguments; IsQueuable is copied from the params so
            // the caller can choose between DoActionAsync and AddToQueueAsync.
            this._params = _params;
            this.context = context;
            this.IsQueuable = _params.IsQueuable;
            this.RuleActionId = ruleActionId;
            this.RuleId = ruleId;
            this.logger = logger;
        }

        /// <summary>
        /// Synchronize users with manager mail
        /// </summary>
        public async Task DoActionAsync()
        {
            // The scope groups every log entry of one run under a common label.
            using var log = logger.BeginScope("Google Workspace Synchronization");

            Credential? credential = null;
            GoogleDirectoryService? service;

            logger.LogInformation("Starting");

            // Checked before any database or Google call, because later code reads
            // OrganizationId.Value or uses the null-forgiving operator on it.
            if (_params.OrganizationId == null)
            {
                logger.LogError("Failed, OrganizationId cannot be null");
                throw new ArgumentException("OrganizationId cannot be null");
            }

            // Takes the first credential returned for the id, or null when none exists.
            credential = (await context.CredentialRepository.GetAsync(_params.CredentialId)).Data.FirstOrDefault();

            // The default language comes from configuration with the string "1" as fallback and is
            // parsed as an integer, so a non-numeric stored value makes int.Parse throw; it is
            // used only when creating new persons.
            string defaultLanguage = await context.Configuration.GetValueByKey(ConfigurationKey.LocalizationApplicationDefaultLanguage, 1.ToString());
            var defaultLanguageCode = (LanguageCode)int.Parse(defaultLanguage);

            // This check runs after the language lookup, so a configuration failure is reported
            // before a missing credential.
            if (credential == null)
            {
                logger.LogError($"Cannot find credential {_params.CredentialId}");
                throw new Exception($"Cannot find credential {_params.CredentialId}");
            }

            // The role id may be null; new identities are then created without a role.
            var userRole = await context.Roles.GetRoleIdBySystemCode(SystemTypeCode.User_Role);

            // The credential payload is read as Google OAuth data and used to build the directory
            // client.
            var userCredentials = credential.GetCredentialData<GoogleOAuthCredentialData>();
            service = new GoogleDirectoryService(userCredentials);

            try
            {
                List<User> users;
                HashSet<string> syncedUserIds;
                HashSet<string> syncedEmails;
                try
                {
                    users = await service.GetUsers();
                    // Active ids and emails are collected before the family name filter, so users
                    // without a family name still count as active in the final status update;
                    // Suspended != true also treats a null Suspended value as active. Both sets
                    // ignore case.
                    syncedUserIds = users.Where(x => x.Suspended != true).Select(x => x.Id).ToHashSet(StringComparer.OrdinalIgnoreCase);
                    syncedEmails = users.Where(x => x.Suspended != true).Select(x => x.PrimaryEmail).ToHashSet(StringComparer.OrdinalIgnoreCase);
                    // Users without a family name are dropped from the person loop and from the
                    // later assignment pass.
                    users = users.Where(x => string.IsNullOrWhiteSpace(x.Name?.FamilyName) == false).ToList();
                    logger.LogInformation($"Downloaded {users.Count} users");
                }
                catch (Exception ex)
                {
                    // The error is logged here and the exception is rethrown, so the outer catch
                    // logs it a second time.
                    logger.LogError("Cannot load users, check authentication scopes and token validity. " + ex.Message);
                    throw;
                }

                List<OrgUnit> ous;
                try
                {
                    ous = await service.GetOrgUnitsRecursive();
                    logger.LogInformation($"Downloaded {ous.Count} organizational units");
                }
                catch (Exception ex)
                {
                    logger.LogError("Cannot load organizational units, check authentication scopes and token validity. " + ex.Message);
                    throw;
                }

                // Phase 1 - save organizational structures objects
                logger.LogInformation("Save organizational structures to database");
                // The lookup maps each OrgUnitPath to a structure id. The commit makes the new
                // rows readable for the hierarchy pass, which loads saved structures from the
                // repository.
                var lookup = await SaveOrganizationalStructuresToDatabase(ous);
                await context.CommitAsync();

                // Phase 2 - update structures hierarchy
                logger.LogInformation("Update organizational structures hierarchy");
                // Parents are resolved among saved rows, so every unit must already exist; the
                // commit then lets the full path pass follow the new ParentId links.
                await UpdateOrganizationalUnitsHierarchy(ous);
                await context.CommitAsync();

                // Phase 3 - update structures full path
                logger.LogInformation("Update organizational structures full path");
                // Full paths are built from the roots downward and depend on the ParentId values
                // committed just before.
                await UpdateOrganizationalUnitsFullPath();
                await context.CommitAsync();

                // Phase 4 - update persons
                foreach (var user in users)
                {
                    // In email mode FindPerson throws for a user without a primary email, which
                    // ends the run; the three earlier phases are already committed by then.
                    Person? person = await FindPerson(user);

                    if (person == null)
                    {
                        // new user
                        person = new Person
                        {
                            Id = Guid.NewGuid(),
                            DralaDexId = context.DralaDexId,
                            ExternalKey = user.Id,
                            DisplayName = user.Name.FullName,
                            FirstName = user.Name.GivenName,
                            LastName = user.Name.FamilyName,
                            Language = defaultLanguageCode,
                            UserLogins = user.PrimaryEmail,
                        };

                        // A new person gets the Google user id as ExternalKey and the default
                        // language; the write goes through PersonRepositoryService rather than a
                        // plain repository.
                        await new PersonRepositoryService(context, person).AddAsync();
                        logger.LogInformation("Added person " + user.PrimaryEmail);
                    }
                    else if (person.ExternalKey != user.Id ||
                        person.FirstName != user.Name.GivenName ||
                        person.LastName != user.Name.FamilyName ||
                        person.DisplayName != user.Name.FullName ||
                        person.UserLogins != user.PrimaryEmail ||
                        string.IsNullOrEmpty(person.DisplayValue))
                    {
                        // update user
                        person.ExternalKey = user.Id;
                        // Reached when any synced name, login or key differs, or when DisplayValue
                        // is empty; Language is never changed for an existing person.
                        person.DisplayName = user.Name.FullName;
                        person.FirstName = user.Name.GivenName;
                        person.LastName = user.Name.FamilyName;
                        person.UserLogins = user.PrimaryEmail;

                        await new PersonRepositoryService(context, person).EditAsync();
                        logger.LogInformation("Updated person " + user.PrimaryEmail);
                    }

                    // The existing assignment is read first, because GetOrganizationPersonFromUser
                    // always builds a new object with a new Id, which is saved only when none
                    // exists.
                    var existingOrgPerson = await context.OrganizationPersonRepository.GetOrganizationPerson(_params.OrganizationId.Value, person.Id);

                    // update persons organization structures
                    var orgPerson = await GetOrganizationPersonFromUser(person, user);

                    if (existingOrgPerson == null)
                    {
                        await context.OrganizationPersonRepository.AddAsync(orgPerson);
                        logger.LogInformation("Added person organization assigment " + user.PrimaryEmail);
                    }
                    else
                    {
                        // For an existing assignment only the manager is synced here; department,
                        // cost center, location, job title and unit are set in the later
                        // assignment pass.
                        if (existingOrgPerson.ManagerId != orgPerson.ManagerId)
                        {
                            existingOrgPerson.ManagerId = orgPerson.ManagerId;

                            await context.OrganizationPersonRepository.EditAsync(existingOrgPerson);
                            logger.LogInformation("Edited person organization assigment " + user.PrimaryEmail + ", updated manager");
                        }
                    }

                    // Identities are loaded with their role and the first one is used; an existing
                    // identity is left unchanged.
                    var identities = await context.UserIdentityRepository.GetAllForPersonAsync(person.Id, new DataQuery().AddWith(nameof(UserIdentity.UserIdentityRole)));
                    var identity = identities.Data.FirstOrDefault();

                    if (identity == null)
                    {
                        // The new identity refers to the person through an object that carries
                        // only its Id.
                        identity = new UserIdentity
                        {
                            Id = Guid.NewGuid(),
                            DralaDexId = context.DralaDexId,
                            Person = new Person { Id = person.Id },
                            Name = person.FullName,
                            IsAgentServiceDesk = false,
                        };

                        if (userRole != null)
                        {
                            identity.AssignRoles(new List<Guid> { userRole.Value });
                        }

                        await context.UserIdentityRepository.AddAsync(identity);
                        logger.LogInformation("Added person identity " + user.PrimaryEmail);
                    }

                    // The address is uppercased for the lookup, which is also limited to this
                    // person.
                    var userLogin = (await context.UserLoginRepository.GetAllByMailAndPersonIdAsync(user.PrimaryEmail.ToUpper(), person.Id, new DataQuery())).Data.FirstOrDefault();

                    if (userLogin == null)
                    {
                        userLogin = new UserLogin
                        {
                            Id = Guid.NewGuid(),
                            DralaDexId = context.DralaDexId,
                            ProviderName = "GoogleWorkspace",
                            EmailAddress = user.PrimaryEmail,
                            Username = user.PrimaryEmail,
                            UserIdentity = new List<UserIdentity>() { identity },
                            DefaultUserIdentityId = identity.Id,
                        };

                        await context.UserLoginRepository.AddAsync(userLogin);
                        logger.LogInformation("Added person login " + user.PrimaryEmail);
                    }
                    else
                    {
                        // This comparison is exact, so a login whose stored address differs from
                        // Google's only in case is still rewritten, together with its username.
                        if (userLogin.EmailAddress != user.PrimaryEmail)
                        {
                            userLogin.EmailAddress = user.PrimaryEmail;
                            userLogin.Username = user.PrimaryEmail;

                            await context.UserLoginRepository.EditAsync(userLogin);
                            logger.LogInformation("Updated person login " + user.PrimaryEmail);
                        }
                    }

                    // The contact is matched the same way as the person: by person id and email in
                    // email mode, otherwise by the Google user id.
                    var contact = _params.IdentificationProperty == GoogleWorkspaceIdentificationProperty.EmailAddress
                        ? await context.ContactRepository.GetContactByPersonIdAndEmail(person.Id, user.PrimaryEmail)
                        : await context.ContactRepository.GetContactByExternalKey(user.Id);

                    if (contact == null)
                    {
                        contact = ToContact(user);

                        await context.ContactRepository.AddAsync(contact);
                        logger.LogInformation("Added person contact " + user.PrimaryEmail);
                    }
                    else
                    {
                        // The candidate built here has its own new Id and serves only for
                        // comparison; the fields are copied onto the stored contact, so its Id and
                        // existing relations stay as they are.
                        var currentContact = ToContact(user);

                        if (contact.ExternalKey != currentContact.ExternalKey ||
                            contact.EmailAddress != currentContact.EmailAddress ||
                            contact.Name != currentContact.Name ||
                            contact.MobilePhone != currentContact.MobilePhone ||
                            contact.StationaryPhone != currentContact.StationaryPhone ||
                            contact.AddressCity != currentContact.AddressCity ||
                            contact.AddressProvince != currentContact.AddressProvince ||
                            contact.AddressCountry != currentContact.AddressCountry ||
                            contact.AddressZipCode != currentContact.AddressZipCode ||
                            contact.AddressStreet != currentContact.AddressStreet)
                        {
                            contact.ExternalKey = currentContact.ExternalKey;
                            contact.EmailAddress = currentContact.EmailAddress;
                            contact.Name = currentContact.Name;
                            contact.MobilePhone = currentContact.MobilePhone;
                            contact.StationaryPhone = currentContact.StationaryPhone;
                            contact.AddressCity = currentContact.AddressCity;
                            contact.AddressProvince = currentContact.AddressProvince;
                            contact.AddressCountry = currentContact.AddressCountry;
                            contact.AddressZipCode = currentContact.AddressZipCode;
                            contact.AddressStreet = currentContact.AddressStreet;

                            await context.ContactRepository.EditAsync(contact);
                            logger.LogInformation("Updated person contact " + user.PrimaryEmail);
                        }
                    }

                    // The relation is checked for both new and existing contacts, so a contact
                    // found without a link to this person also gets one.
                    var contactRelationExists = await context.ContactRelationRepository.ExistsPersonContact(person.Id, contact.Id);

                    if (contactRelationExists == false)
                    {
                        logger.LogInformation("Added person contact relation " + user.PrimaryEmail);

                        var contactRelation = ToPersonContactRelation(person, contact);

                        await context.ContactRelationRepository.AddAsync(contactRelation);
                    }
                }
                // All person-level changes from the loop are committed together; an exception
                // inside the loop skips this commit.
                await context.CommitAsync();

                // Phase 5 - update users organization assigments
                logger.LogInformation("Update users organizational structures assigment");
                // This pass sees the assignments added in the loop because of the commit above,
                // and it finds each person again through FindPerson.
                await UpdateUsersOrganization(users, lookup);
                await context.CommitAsync();

                // The organization id and the active id and email sets decide the account status
                // update; the repository applies it and the result is committed.
                await context.UserLoginRepository.UpdateGoogleWorkspaceAccountStatusAsync(_params.OrganizationId.Value, syncedUserIds, syncedEmails);
                await context.CommitAsync();

                logger.LogInformation("Finished");
            }
            catch (Exception ex)
            {
                // Logged with the full exception and rethrown, so the caller still sees the
                // failure.
                logger.LogError(ex, "Error!");
                throw;
            }
        }

        /// <summary>
        /// In email mode the primary email is first turned into a person id and that person is then
        /// loaded; in the other mode the person whose ExternalKey equals the Google user id is
        /// returned. The result is null when nothing matches.
        /// </summary>
        private async Task<Person?> FindPerson(User user)
        {
            if (_params.IdentificationProperty == GoogleWorkspaceIdentificationProperty.EmailAddress)
            {
                if (string.IsNullOrWhiteSpace(user.PrimaryEmail))
                {
                    throw new ArgumentException("PrimaryEmail cannot be empty when identifying Google Workspace users by email.");
                }

                var personId = await context.PersonDAORepository.GetPersonIdByMail(user.PrimaryEmail);

                return personId == null
                    ? null
                    : (await context.PersonDAORepository.GetAsync(personId.Value, new DataQuery())).Data.FirstOrDefault();
            }

            return await context.PersonDAORepository.GetPersonByExternalKey(user.Id);
        }

        /// <summary>
        /// Upserts each downloaded unit by its Google OrgUnitId, storing the unit name in both
        /// DirectoryServiceDn and Name. The lookup is keyed by OrgUnitPath, and TryAdd keeps the
        /// first id if the same path appears twice.
        /// </summary>
        private async Task<Dictionary<string, Guid>> SaveOrganizationalStructuresToDatabase(List<OrgUnit> organizationalUnits)
        {
            var lookup = new Dictionary<string, Guid>();

            foreach (var ou in organizationalUnits)
            {
                // The existing row is read without tracking, changed in place and then passed to
                // EditAsync.
                var existing = await context.OrganizationalStructuresRepository.GetByDomainObjectIdAsNoTrackingAsync(ou.OrgUnitId);

                var existingStructure = existing.Data.FirstOrDefault();
                var isAdd = existingStructure == null;

                if (isAdd)
                {
                    existingStructure = new OrganizationalStructure();
                }

                // These fields are overwritten for new and existing rows alike, so any local
                // change to name or description is replaced by the directory value.
                existingStructure.OrganizationId = _params.OrganizationId!.Value;
                existingStructure.DirectoryServiceDn = ou.Name;
                existingStructure.Description = ou.Description;
                existingStructure.Name = ou.Name;
                existingStructure.DirectoryServiceObjectId = ou.OrgUnitId.ToString();

                if (isAdd)
                {
                    logger.LogInformation("Adding organizational unit: " + ou.OrgUnitPath);
                    await context.OrganizationalStructuresRepository.AddAsync(existingStructure);
                }
                else
                {
                    await context.OrganizationalStructuresRepository.EditAsync(existingStructure);
                }

                lookup.TryAdd(ou.OrgUnitPath, existingStructure.Id);
            }

            return lookup;
        }

        /// <summary>
        /// Walks every saved structure of the organization that matches a downloaded unit by object
        /// id. Its parent is found by ParentOrgUnitPath among the downloaded units and then mapped
        /// back to a saved row by object id. Example: "/Sales/East" with parent path "/Sales" gets
        /// the saved id of "/Sales" when that unit was downloaded, and null otherwise. Saved
        /// structures without a downloaded match are not edited.
        /// </summary>
        private async Task UpdateOrganizationalUnitsHierarchy(List<OrgUnit> ous)
        {
            var res = await context.OrganizationalStructuresRepository.GetAllForOrganizationAsync(_params.OrganizationId!.Value, new DataQuery());
            var savedStructures = res.Data;

            foreach (var structure in savedStructures)
            {
                var syncedStructure = ous.FirstOrDefault(ou => ou.OrgUnitId.ToString() == structure.DirectoryServiceObjectId);

                if (syncedStructure != null)
                {
                    var parentStructure = ous.FirstOrDefault(ou => ou.OrgUnitPath == syncedStructure.ParentOrgUnitPath);

                    if (parentStructure == null)
                    {
                        structure.ParentId = null;
                    }
                    else
                    {
                        structure.ParentId = savedStructures.FirstOrDefault(s => s.DirectoryServiceObjectId == parentStructure.OrgUnitId)?.Id;
                    }

                    await context.OrganizationalStructuresRepository.EditAsync(structure);
                }
            }

            return;
        }

        /// <summary>
        /// Rebuilds full path names level by level: the roots first, then the children of the
        /// previous level, until a level has no children. Example: root A with children B and C,
        /// and D under B, gives the levels [A], [B, C], [D], [] and stops. This ends only if the
        /// ParentId links contain no cycle.
        /// </summary>
        private async Task<List<OrganizationalStructure>> UpdateOrganizationalUnitsFullPath()
        {
            var result = new List<OrganizationalStructure>();

            var for_org = await context.OrganizationalStructuresRepository.GetAllForOrganizationAsNoTrackingAsync(_params.OrganizationId!.Value);
            var structures = for_org.Data;

            var _parentIds = structures.Where(x => x.ParentId == null).Select(x => x.Id).ToList();

            while (_parentIds.Count > 0)
            {
                foreach (var id in _parentIds)
                {
                    // The repository computes and stores the path for the id and returns it; the
                    // local copy is updated to match.
                    var (_, path) = await context.OrganizationalStructuresRepository.UpdateFullPathName(id);

                    var structure = structures.FirstOrDefault(x => x.Id == id);

                    if (structure != null)
                    {
                        structure.FullPathName = path;

                        result.Add(structure);
                    }
                }

                // The next level is every structure whose parent is in the current level.
                _parentIds = await context.OrganizationalStructuresRepository.GetAllStructureIdsByParentIds(_parentIds);
            }

            return result;
        }

        private async Task UpdateUsersOrganization(List<User> users, Dictionary<string, Guid> ouLookup)
        {
            foreach (var user in users)
            {
                var person = await FindPerson(user);

                // When the user's OrgUnitPath is not in the lookup, ouId stays Guid.Empty, and the
                // assignment below stores null for it.
                ouLookup.TryGetValue(user.OrgUnitPath, out var ouId); // guid.emtpy when not present

                OrganizationPerson? orgPerson = null;

                if (person != null)
                {
                    // The assignment is picked from the person's assignments by organization, so
                    // assignments in other organizations are left untouched.
                    orgPerson = (await context.OrganizationPersonRepository.GetAllForPersonAsync(person.Id, new DataQuery()))
                        .Data.FirstOrDefault(p => p.OrganizationId == _params.OrganizationId);
                }

                var isAdd = orgPerson == null;

                if (orgPerson == null)
                {
                    orgPerson = new OrganizationPerson { PersonId = person.Id };
                }

                orgPerson.OrganizationalStructureId = ouId != default(Guid) ? ouId : null;
                orgPerson.OrganizationId = _params.OrganizationId;

                // The first organization entry supplies department, cost center, location and job
                // title; when there is none, the stored values stay as they are.
                var currentOrganization = user.Organizations?.FirstOrDefault();

                if (currentOrganization != null)
                {
                    orgPerson.Department = currentOrganization.Department;
                    orgPerson.CostCenter = currentOrganization.CostCenter;
                    orgPerson.Location = currentOrganization.Location;
                    orgPerson.JobTitle = currentOrganization.Title;
                }

                if (isAdd)
                {
                    await context.OrganizationPersonRepository.AddAsync(orgPerson);
                }
                else
                {
                    await context.OrganizationPersonRepository.EditAsync(orgPerson);
                }
            }
        }

        private async Task<OrganizationPerson> GetOrganizationPersonFromUser(Person person, User user)
        {
            // The manager is the value of the first relation of type "manager"; it is looked up as
            // an email address, and ManagerId stays null when it is empty or matches no person.
            var managerMail = user.Relations?.FirstOrDefault(x => x.Type == "manager")?.Value;

            Guid? managerPersonId = null;

            if (!string.IsNullOrWhiteSpace(managerMail))
            {
                managerPersonId = await context.PersonDAORepository.GetPersonIdByMail(managerMail);
            }

            var result = new OrganizationPerson
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                OrganizationId = _params.OrganizationId,
                PersonId = person.Id,
                ManagerId = managerPersonId,
            };

            return result;
        }

        private Contact ToContact(User user)
        {
            // Missing phone or address lists yield null fields. The mobile number is the first
            // phone of type "mobile", the stationary number is the first phone of any other type,
            // and every address field comes from the first primary address.
            var contact = new Contact
            {
                Id = Guid.NewGuid(),
                ExternalKey = user.Id,
                Name = user.Name.FullName,
                DralaDexId = context.DralaDexId,
                EmailAddress = user.PrimaryEmail,
                MobilePhone = user.Phones?.FirstOrDefault(x => x.Type == "mobile")?.Value,
                StationaryPhone = user.Phones?.FirstOrDefault(x => x.Type != "mobile")?.Value,
                AddressCity = user.Addresses?.FirstOrDefault(x => x.Primary == true)?.Locality,
                AddressProvince = user.Addresses?.FirstOrDefault(x => x.Primary == true)?.Region,
                AddressCountry = user.Addresses?.FirstOrDefault(x => x.Primary == true)?.Country,
                AddressZipCode = user.Addresses?.FirstOrDefault(x => x.Primary == true)?.PostalCode,
                AddressStreet = user.Addresses?.FirstOrDefault(x => x.Primary == true)?.StreetAddress,
            };

            return contact;
        }

        internal static ContactRelation ToPersonContactRelation(Person person, Contact contact)
        {
            // Links the person to the contact with a new id and a UTC creation time.
            var result = new ContactRelation
            {
                Id = Guid.NewGuid(),
                ContactId = contact.Id,
                PersonId = person.Id,
                CreatedDate = DateTime.UtcNow,
            };

            return result;
        }

        #region RuleAction implementation

        /// <summary>
        /// ID of rule action
        /// </summary>
        private Guid RuleActionId { get; set; }

        /// <summary>
        /// ID of parent rule
        /// </summary>
        private Guid? RuleId { get; set; }

        /// <summary>
        /// Action can be added to queue
        /// </summary>
        public bool IsQueuable { get; set; }

        /// <summary>
        /// Adds the current action into the queue
        /// </summary>
        public async Task AddToQueueAsync()
        {
            // Get ActionDefinition
            var ruleAction = (await context.RuleActionDefinitionRepository.GetAsync(RuleActionId)).Data.FirstOrDefault()!;

            // The definition is loaded by RuleActionId, and the null-forgiving operator assumes it
            // exists. The queue entry copies its code, name and module, stores the params as JSON
            // and starts as Scheduled.
            var item = new RuleActionQueue()
            {
                Id = Guid.NewGuid(),
                RuleActionDefinitionId = ruleAction.Id,
                ActionCode = ruleAction.ActionCode,
                Name = ruleAction.Name,
                Parameters = JsonConvert.SerializeObject(_params),
                Module = ruleAction.Module,
                Status = (int)ActionExecutionStatusEnum.Scheduled,
                CreatedDate = DateTime.UtcNow,
                RuleDefinitionId = RuleId
            };

            // The entry is committed at once, independent of any other pending changes in the
            // context.
            await context.RuleActionQueueRepository.AddAsync(item);
            await context.CommitAsync();
        }
        #endregion RuleAction implementation
    }
}
