/*
 * Synchronizes client accounts from an external API into local person, configuration item,
 * organization, contact and login records, matching existing records by the account's ID_Client
 * used as an external key. DoActionAsync looks up a role id, an organization type id and a CI type
 * id once, fetches accounts through GetAccounts, then runs the add-or-update helpers for each
 * qualifying account in a fixed order, committing the shared context after each one. The GetNew...
 * builders and the Edit... methods apply the same field mapping, to new and to existing entities
 * respectively. DoActionWithResultAsync wraps the run and reports the outcome as a string.
 */
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Extensions.Services;
using Pelbefen.BusinessLogic.Services.CMDB;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Shared.Cryptography;
using Pelbefen.Utilities.Extensions;

namespace Pelbefen.BusinessLogic.Services.Core.RuleActions
{
    public class ImportUsersFromDeveloperSystemAction : ImportUsersBaseAction, IRuleAction<string>, IRuleAction
    {
        /// <summary>
        /// Set only by the constructor; supplies the API connection settings, the date-range option
        /// and the optional error action id.
        /// </summary>
        protected ImportUsersFromDeveloperSystemActionParams _params { get; private set; }

        public bool IsQueuable { get; set; } = true;

        /// <summary>
        /// GetAccounts compares _params.DateRangePeriodType against these values as an int; any
        /// value other than 1 leaves the API query without a date range.
        /// </summary>
        public enum DateRangePeriodTypeEnum
        {
            None = 0,
            CurrentMonth = 1
        }

        public ImportUsersFromDeveloperSystemAction(ImportUsersFromDeveloperSystemActionParams _params, DAOContext context, IServiceProvider serviceProvider, Guid ruleActionId, Guid? ruleId) : base(context, serviceProvider, ruleActionId, ruleId)
        {
            this._params = _params;
        }
        /// <summary>
        /// Serializes the whole _params object with Newtonsoft.Json and passes it, together with
        /// true, to the base overload.
        /// </summary>
        public Task AddToQueueAsync()
        {
            return AddToQueueAsync(JsonConvert.SerializeObject(_params), true);
        }

        public async Task DoActionAsync()
        {
            logger.LogDebug("[ImportUsersFromDeveloperSystemAction] synchronization started!");

            // These three ids are looked up once and reused for every account. Calling .Value on a
            // null id throws InvalidOperationException, but only when that id is needed: the
            // organization type for company accounts, the role for accounts with a login or email.
            var userRoleId = await context.Roles.GetRoleIdBySystemCode(Shared.SystemTypeCode.User_Role);
            var organizationTypeId = await context.OrganizationTypesRepository.GetOrganizationTypeIdBySystemCode(OrganizationTypeCode.Customer);
            var personCITypeId = await context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(SystemAssetCITypeCode.Person);

            var accounts = await GetAccounts();

            foreach (var a in accounts)
            {
                // An account is skipped when ID_Client is missing, because every record is keyed
                // by it, or when FirstName, LastName, Email, Title and CompanyTitle are all null
                // or empty.
                if (a.ID_Client.HasValue && (!string.IsNullOrEmpty(a.FirstName) || !string.IsNullOrEmpty(a.LastName) || !string.IsNullOrEmpty(a.Email) || !string.IsNullOrEmpty(a.Title) || !string.IsNullOrEmpty(a.CompanyTitle)))
                {
                    // The person is handled first because its Id is needed for the organization
                    // link, the contact relation and the new login's identity.
                    var person = await AddOrUpdatePerson(a, personCITypeId!.Value);
                    Guid? organizationId = null;

                    // Only IsCompany == 1 produces an organization; for any other value
                    // organizationId stays null and no organization link is made.
                    if (a.IsCompany == 1)
                        organizationId = await AddOrUpdateOrganization(a, organizationTypeId!.Value);

                    // The existence checks here and for the contact relation keep a re-imported
                    // account from getting a second link.
                    if (organizationId.HasValue && !await context.OrganizationPersonRepository.ExistsOrganizationPerson(organizationId.Value, person.Id))
                        await context.OrganizationPersonRepository.AddAsync(GetNewOrganizationPerson(organizationId.Value, person.Id));

                    var contactId = await AddOrUpdateContact(a, person);

                    if (!await context.ContactRelationRepository.ExistsPersonContact(person.Id, contactId))
                        await context.ContactRelationRepository.AddAsync(GetNewContactRelation(person.Id, contactId));

                    // A login is created or updated only when the account has a Login or an Email.
                    if (!string.IsNullOrEmpty(a.Login) || !string.IsNullOrEmpty(a.Email))
                        await AddOrUpdateLogin(a, person, userRoleId!.Value);

                    // The commit is issued once per account, after all of that account's records,
                    // so an exception thrown for a later account stops the loop after earlier
                    // accounts have already been committed.
                    await context.CommitAsync();
                }
            }

            logger.LogDebug("[ImportUsersFromDeveloperSystemAction] synchronization completed!");
        }
        /// <summary>
        /// Exceptions from DoActionAsync are caught, logged and turned into "NOT SUCCEED" instead
        /// of being rethrown. When OnErrorActionId is set, that rule action definition is loaded
        /// first, and its Parameters JSON is deserialized and run as a SendPersonEmailAction. Any
        /// failure in that step is swallowed, so the original error is still logged and returned.
        /// </summary>
        public async Task<string> DoActionWithResultAsync()
        {
            try
            {
                await DoActionAsync();
            }
            catch (Exception ex)
            {
                if (_params.OnErrorActionId.HasValue)
                {
                    try
                    {
                        // Takes the first definition returned for the id. If none is found,
                        // dereferencing ruleActionDefinition throws inside the inner try and is
                        // ignored.
                        var ruleActionDefinition = (await context.RuleActionDefinitionRepository.GetAsync(_params.OnErrorActionId.GetValueOrDefault())).Data!.FirstOrDefault();

                        var sendEmail = new SendPersonEmailAction(Guid.NewGuid(), JsonConvert.DeserializeObject<SendPersonEmailActionParams>(ruleActionDefinition!.Parameters!)!, context);

                        await sendEmail.DoActionAsync();
                    }
                    catch
                    {

                    }
                }

                logger.LogError(ex, "[ImportUsersFromDeveloperSystemAction] synchronization problem!");
                return "NOT SUCCEED";
            }

            return "SUCCEED";
        }
        /// <summary>
        /// The stored API password is decrypted before the client is built. The using declaration
        /// disposes the client when the method returns, after GetClients has completed.
        /// </summary>
        private async Task<List<DeveloperSystemClient>> GetAccounts()
        {
            var password = SecretCryptography.Decrypt(_params.APIPassword);
            using var client = DeveloperSystemApiClient.CreateDefault(_params.BaseUrl, _params.APIKey, _params.APILogin, password);

            DateTime? DateRangeFrom = null;
            DateTime? DateRangeTo = null;
            // For CurrentMonth, both bounds come from DateTimeExtensions helpers applied to local
            // DateTime.Now. Otherwise both stay null and GetClients is called without bounds.
            if (_params.DateRangePeriodType == (int)DateRangePeriodTypeEnum.CurrentMonth)
            {
                DateRangeFrom = DateTimeExtensions.GetFirstDayDateOfCurrentMonth(DateTime.Now);
                DateRangeTo = DateTimeExtensions.GetLastDayDateOfCurrentMonth(DateTime.Now);
            }

            return await client.GetClients(DateRangeFrom, DateRangeTo);
        }

        /// <summary>
        /// Looks the person up by the ID_Client string, then edits the match or adds a new person.
        /// In both cases it next adds or updates the person's configuration item before returning
        /// the person.
        /// </summary>
        private async Task<Person> AddOrUpdatePerson(DeveloperSystemClient a, Guid personCITypeId)
        {
            var person = await context.PersonDAORepository.GetPersonByExternalKey(a.ID_Client.ToString()!);

            if (person != null)
            {
                EditPerson(person, a);
                await new PersonRepositoryService(context, person).EditAsync();
            }
            else
            {
                person = GetNewPerson(a);
                await new PersonRepositoryService(context, person).AddAsync();
            }

            await AddOrUpdatePersonConfigurationItem(person, personCITypeId);
            return person;
        }
        /// <summary>
        /// The CI is found by person id. An existing CI only has its Name refreshed from FullName,
        /// and its other fields are left as they are.
        /// </summary>
        private async Task AddOrUpdatePersonConfigurationItem(Person person, Guid personCITypeId)
        {
            var ciId = await context.ConfigurationItemRepository.GetConfigurationItemIdByPersonId(person.Id);

            if (ciId.HasValue)
            {
                var to = (await context.ConfigurationItemRepository.GetConfigurationItemToEditAsync(ciId.Value)).Data.FirstOrDefault()!;
                to.Name = person.FullName;

                await new ConfigurationItemRepositoryService(context, to).EditConfigurationItemAsync();
            }
            else
            {
                await new ConfigurationItemRepositoryService(context, GetNewPersonConfigurationItem(personCITypeId, person)).AddAsync();
            }
        }
        /// <summary>
        /// Returns the organization Id in both branches. A new organization gets its Guid in
        /// GetNewOrganization, so the Id is known before AddAsync.
        /// </summary>
        private async Task<Guid> AddOrUpdateOrganization(DeveloperSystemClient a, Guid organizationTypeId)
        {
            var organization = await context.OrganizationsRepository.GetOrganizationByExternalKey(a.ID_Client.ToString()!);

            if (organization != null)
            {
                EditOrganization(organization, a, organizationTypeId);
                await context.OrganizationsRepository.EditAsync(organization);
                return organization.Id;
            }

            organization = GetNewOrganization(a, organizationTypeId);
            await context.OrganizationsRepository.AddAsync(organization);

            return organization.Id;
        }
        /// <summary>
        /// Matched by the same ID_Client key. The returned Id is used by the caller's contact
        /// relation check.
        /// </summary>
        private async Task<Guid> AddOrUpdateContact(DeveloperSystemClient a, Person person)
        {
            var contact = await context.ContactRepository.GetContactByExternalKey(a.ID_Client.ToString()!);

            if (contact != null)
            {
                EditContact(contact, person, a);
                await context.ContactRepository.EditAsync(contact);
                return contact.Id;
            }
            contact = GetNewContact(a, person);
            await context.ContactRepository.AddAsync(contact);

            return contact.Id;
        }
        /// <summary>
        /// Only the first login found for the key is edited. In the new path the identity is added
        /// before the login that references it through DefaultUserIdentityId.
        /// </summary>
        private async Task AddOrUpdateLogin(DeveloperSystemClient a, Person person, Guid userRoleId)
        {
            var logins = await context.UserLoginRepository.GetUserLoginsByExternalKey(a.ID_Client.ToString()!);
            var login = logins.FirstOrDefault();

            if (login != null)
            {
                EditUserLogin(login, a);
                await context.UserLoginRepository.EditAsync(login);
            }
            else
            {
                var identity = GetNewUserIdentity(person, userRoleId);
                login = GetNewUserLogin(a, identity);
                await context.UserIdentityRepository.AddAsync(identity);
                await context.UserLoginRepository.AddAsync(login);
            }
        }

        /// <summary>
        /// LastName falls back through LastName, then CompanyTitle for companies, then Email, Title
        /// and CompanyTitle, stopping at the first non-empty value. Example: FirstName "Ann", no
        /// LastName, IsCompany 1, CompanyTitle "Alpha" gives LastName "Alpha" and DisplayName "Ann
        /// Alpha".
        /// </summary>
        private Person GetNewPerson(DeveloperSystemClient a)
        {
            var person = new Person
            {
                FirstName = a.FirstName ?? "",
                LastName = a.LastName ?? "",
                DisplayName = a.LastName!,
                NationalIdNumber = a.Pesel,
                UserLogins = a.Login ?? "",
                Language = LanguageCode.PL_PL,
                ExternalKey = a.ID_Client.ToString()! ?? ""
            };

            if (a.IsCompany == 1 && string.IsNullOrEmpty(person.LastName))
                person.LastName = a.CompanyTitle ?? "";

            if (string.IsNullOrEmpty(person.LastName))
                person.LastName = a.Email ?? "";

            if (string.IsNullOrEmpty(person.LastName))
                person.LastName = a.Title ?? "";

            if (string.IsNullOrEmpty(person.LastName))
                person.LastName = a.CompanyTitle ?? "";

            // DisplayName is rebuilt from the final names, replacing the initializer value. With
            // an empty FirstName it begins with a space.
            person.DisplayName = $"{person.FirstName} {person.LastName}";

            return person;
        }

        /// <summary>
        /// All address parts are read from the first entry of AddressToClient.Address. The
        /// null-conditional chain yields null for each part when the wrapper, the list or the entry
        /// is missing.
        /// </summary>
        private Organization GetNewOrganization(DeveloperSystemClient a, Guid organizationTypeId)
        {
            var addressStreet = a.AddressToClient?.Address?.FirstOrDefault()?.Street;
            var addressHouse = a.AddressToClient?.Address?.FirstOrDefault()?.House;
            var addressDoor = a.AddressToClient?.Address?.FirstOrDefault()?.Door;

            var organization = new Organization()
            {
                Id = Guid.NewGuid(),
                OrganizationTypeId = organizationTypeId,
                OrganizationType = new OrganizationType() { Id = organizationTypeId },
                Name = a.CompanyTitle!,
                ExternalKey = a.ID_Client.ToString()! ?? "",
                NIP = a.NIP,
                KRS = a.KRS,
                REGON = a.REGON,
                AddressCity = a.AddressToClient?.Address?.FirstOrDefault()?.City,
            };

            // Street formatting: street "Main", house "5" and door "2" give "Main 5/2"; a house
            // alone gives "Main 5"; a door alone gives "Main 2"; with neither, the street is
            // followed by a trailing space. A missing street clears the field to null.
            if (!string.IsNullOrEmpty(addressStreet))
            {
                if (!string.IsNullOrEmpty(addressHouse) && !string.IsNullOrEmpty(addressDoor))
                    organization.AddressStreet = $"{addressStreet} {addressHouse}/{addressDoor}";
                else if (!string.IsNullOrEmpty(addressHouse))
                    organization.AddressStreet = $"{addressStreet} {addressHouse}";
                else if (!string.IsNullOrEmpty(addressDoor))
                    organization.AddressStreet = $"{addressStreet} {addressDoor}";
                else
                    organization.AddressStreet = $"{addressStreet} {addressDoor}";
            }
            else organization.AddressStreet = null;

            organization.AddressZipCode = a.AddressToClient?.Address?.FirstOrDefault()?.PIN;
            organization.NationalIdNumber = a.Pesel;

            return organization;
        }

        private OrganizationPerson GetNewOrganizationPerson(Guid organizationId, Guid personId)
        {
            return new OrganizationPerson()
            {
                OrganizationId = organizationId,
                PersonId = personId
            };
        }



        /// <summary>
        /// Applies the same mapping as GetNewOrganization to an existing organization, keeping its
        /// Id. OrganizationType is replaced with a new object that carries only the Id.
        /// </summary>
        private void EditOrganization(Organization o, DeveloperSystemClient a, Guid organizationTypeId)
        {
            var addressStreet = a.AddressToClient?.Address?.FirstOrDefault()?.Street;
            var addressHouse = a.AddressToClient?.Address?.FirstOrDefault()?.House;
            var addressDoor = a.AddressToClient?.Address?.FirstOrDefault()?.Door;
            o.OrganizationTypeId = organizationTypeId;
            o.OrganizationType = new OrganizationType() { Id = organizationTypeId };
            o.Name = a.CompanyTitle!;
            o.ExternalKey = a.ID_Client.ToString()! ?? "";
            o.NIP = a.NIP;
            o.KRS = a.KRS;
            o.REGON = a.REGON;
            o.AddressCity = a.AddressToClient?.Address?.FirstOrDefault()?.City;

            if (!string.IsNullOrEmpty(addressStreet))
            {
                if (!string.IsNullOrEmpty(addressHouse) && !string.IsNullOrEmpty(addressDoor))
                    o.AddressStreet = $"{addressStreet} {addressHouse}/{addressDoor}";
                else if (!string.IsNullOrEmpty(addressHouse))
                    o.AddressStreet = $"{addressStreet} {addressHouse}";
                else if (!string.IsNullOrEmpty(addressDoor))
                    o.AddressStreet = $"{addressStreet} {addressDoor}";
                else
                    o.AddressStreet = $"{addressStreet} {addressDoor}";
            }
            else o.AddressStreet = null;

            o.AddressZipCode = a.AddressToClient?.Address?.FirstOrDefault()?.PIN;
            o.NationalIdNumber = a.Pesel;
        }
        /// <summary>
        /// Uses the same last-name fallback chain as GetNewPerson. Here UserLogins takes a.Login as
        /// is, with no empty-string fallback.
        /// </summary>
        private void EditPerson(Person p, DeveloperSystemClient a)
        {
            p.FirstName = a.FirstName ?? "";
            p.LastName = a.LastName ?? "";

            if (a.IsCompany == 1 && string.IsNullOrEmpty(p.LastName))
                p.LastName = a.CompanyTitle ?? "";

            if (string.IsNullOrEmpty(p.LastName))
                p.LastName = a.Email ?? "";

            if (string.IsNullOrEmpty(p.LastName))
                p.LastName = a.Title ?? "";

            if (string.IsNullOrEmpty(p.LastName))
                p.LastName = a.CompanyTitle ?? "";

            p.DisplayName = $"{p.FirstName} {p.LastName}";
            p.NationalIdNumber = a.Pesel;
            p.UserLogins = a.Login;
        }

        /// <summary>
        /// Copies the person's Name, so the person must already be built or edited. Unlike the
        /// organization mapping, this also fills AddressCountry.
        /// </summary>
        private Contact GetNewContact(DeveloperSystemClient a, Person p)
        {
            var addressStreet = a.AddressToClient?.Address?.FirstOrDefault()?.Street;
            var addressHouse = a.AddressToClient?.Address?.FirstOrDefault()?.House;
            var addressDoor = a.AddressToClient?.Address?.FirstOrDefault()?.Door;
            var contact = new Contact
            {
                Name = p.Name,
                EmailAddress = a.Email,
                MobilePhone = a.PhoneNumber,
                AddressCity = a.AddressToClient?.Address?.FirstOrDefault()?.City
            };

            if (!string.IsNullOrEmpty(addressStreet))
            {
                if (!string.IsNullOrEmpty(addressHouse) && !string.IsNullOrEmpty(addressDoor))
                    contact.AddressStreet = $"{addressStreet} {addressHouse}/{addressDoor}";
                else if (!string.IsNullOrEmpty(addressHouse))
                    contact.AddressStreet = $"{addressStreet} {addressHouse}";
                else if (!string.IsNullOrEmpty(addressDoor))
                    contact.AddressStreet = $"{addressStreet} {addressDoor}";
                else
                    contact.AddressStreet = $"{addressStreet} {addressDoor}";
            }
            else contact.AddressStreet = null;

            contact.AddressZipCode = a.AddressToClient?.Address?.FirstOrDefault()?.PIN;
            contact.AddressCountry = a.AddressToClient?.Address?.FirstOrDefault()?.Country;

            contact.ExternalKey = a.ID_Client.ToString()! ?? "";

            return contact;
        }

        /// <summary>
        /// CreatedDate is recorded in UTC.
        /// </summary>
        private ContactRelation GetNewContactRelation(Guid personId, Guid contactId)
        {
            return new ContactRelation()
            {
                ContactId = contactId,
                PersonId = personId,
                CreatedDate = DateTime.UtcNow
            };
        }

        /// <summary>
        /// Overwrites the mapped fields in place. Id and ExternalKey are left unchanged.
        /// </summary>
        private void EditContact(Contact c, Person p, DeveloperSystemClient a)
        {
            var addressStreet = a.AddressToClient?.Address?.FirstOrDefault()?.Street;
            var addressHouse = a.AddressToClient?.Address?.FirstOrDefault()?.House;
            var addressDoor = a.AddressToClient?.Address?.FirstOrDefault()?.Door;

            c.Name = p.Name;
            c.EmailAddress = a.Email;
            c.MobilePhone = a.PhoneNumber;
            c.MobilePhone = a.PhoneNumber;
            c.AddressCity = a.AddressToClient?.Address?.FirstOrDefault()?.City;

            if (!string.IsNullOrEmpty(addressStreet))
            {
                if (!string.IsNullOrEmpty(addressHouse) && !string.IsNullOrEmpty(addressDoor))
                    c.AddressStreet = $"{addressStreet} {addressHouse}/{addressDoor}";
                else if (!string.IsNullOrEmpty(addressHouse))
                    c.AddressStreet = $"{addressStreet} {addressHouse}";
                else if (!string.IsNullOrEmpty(addressDoor))
                    c.AddressStreet = $"{addressStreet} {addressDoor}";
                else
                    c.AddressStreet = $"{addressStreet} {addressDoor}";
            }
            else c.AddressStreet = null;

            c.AddressZipCode = a.AddressToClient?.Address?.FirstOrDefault()?.PIN;
            c.AddressCountry = a.AddressToClient?.Address?.FirstOrDefault()?.Country;

        }
        /// <summary>
        /// Username falls back to "" when Login is null. The password is set through SetPassword to
        /// a random 32-character hex string from RandomNumberGenerator.GetHexString.
        /// </summary>
        private UserLogin GetNewUserLogin(DeveloperSystemClient a, UserIdentity i)
        {
            var userLogin = new UserLogin
            {
                Username = a.Login ?? "",
                ProviderName = "Database",
                EmailAddress = a.Email,
                ExternalKey = a.ID_Client.ToString()! ?? "",
                PasswordEncryptionMethod = PasswordEncryptionMethod.Default
            };

            userLogin.SetPassword(System.Security.Cryptography.RandomNumberGenerator.GetHexString(32));

            // When the username contains '@', it replaces the Email value as the login's
            // EmailAddress.
            if (userLogin.Username.Contains('@'))
                userLogin.EmailAddress = userLogin.Username;

            // The new identity becomes both the default identity and the only entry in the login's
            // UserIdentity collection.
            userLogin.DefaultUserIdentityId = i.Id;
            userLogin.UserIdentity = [];
            userLogin.UserIdentity.Add(i);

            return userLogin;
        }

        /// <summary>
        /// Only Username and EmailAddress are refreshed; the password is not touched. The same '@'
        /// rule as for a new login applies.
        /// </summary>
        private void EditUserLogin(UserLogin l, DeveloperSystemClient a)
        {
            l.Username = a.Login ?? "";
            l.EmailAddress = a.Email;

            if (l.Username.Contains('@'))
                l.EmailAddress = l.Username;
        }

        /// <summary>
        /// The Id is generated here so the login can reference the identity before anything is
        /// saved. The identity is named "#Default" and is given the single role passed in.
        /// </summary>
        private UserIdentity GetNewUserIdentity(Person p, Guid roleId)
        {
            var identity = new UserIdentity
            {
                Id = Guid.NewGuid(),
                Name = "#Default",
                Person = p,
                PersonId = p.Id,
            };

            identity.UpdateRoles(new List<Guid> { roleId });

            return identity;
        }

        /// <summary>
        /// The new CI is linked to the person by PersonId, named after FullName, and typed with the
        /// Person CI type id looked up in DoActionAsync.
        /// </summary>
        private ConfigurationItem GetNewPersonConfigurationItem(Guid personCITypeId, Person p)
        {
            return new ConfigurationItem
            {
                CITypeId = personCITypeId,
                Name = p.FullName,
                PersonId = p.Id
            };
        }
    }
}
