/*
 * Reads every row of a configured SQL Server view and mirrors each row into local Person, Contact,
 * ContactRelation, UserIdentity and UserLogin records. DoActionAsync opens the connection and
 * buffers all rows into APUser objects. SynchronizeUsersAsync then loads three custom attribute
 * definitions into the attributes field, resolves the user role, runs SynchronizeUserAsync for
 * each row and ends with one CommitAsync. Persons and logins are matched by login and contacts by
 * person Id. Matched records are edited, others are created, and instance counters track both
 * cases. A failing row is logged and rethrown as MiveLinException, which stops the run.
 */
using AutoMapper;
using Microsoft.Data.SqlClient;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Pelbefen.BusinessLogic.Tools.DatabaseConnectionTools;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.DataSources;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;

namespace Pelbefen.BusinessLogic.Services.Core.RuleActions
{
    public class ObviTecDatabaseUserSynchronizationAction : ImportUsersBaseAction, IRuleAction<string>
    {
        public bool IsQueuable { get; set; } = true;

        /// <summary>
        /// Running totals written to the debug log at the end of DoActionAsync. Each edited or
        /// created record increments one, and nothing in this class resets them, so a reused
        /// instance keeps counting from earlier runs.
        /// </summary>
        private int addedPersons = 0;
        private int updatedPersons = 0;
        private int addedContacts = 0;
        private int updatedContacts = 0;
        private int addedUserLogins = 0;
        private int updatedUserLogins = 0;

        /// <summary>
        /// These names are used both to fetch the definitions in GetPersonCustomAttributes and to
        /// pick them out again in UpdatePersonAttributes, so the two lookups must stay in step.
        /// </summary>
        private string ATTRIBUTENAME_PERSON_NIP = "PersonNIP";
        private string ATTRIBUTENAME_PERSON_SEGMENT = "PersonSegment";
        private string ATTRIBUTENAME_PERSON_IDENTYFIKATORKIERUNKU = "PersonIdentyfikatorKierunku";

        protected ObviTecDatabaseUserSynchronizationActionParams _params { get; private set; }

        /// <summary>
        /// Filled by SynchronizeUsersAsync before any user is processed. UpdatePersonAttributes
        /// reads it for every user, so it is null until that call.
        /// </summary>
        List<AttributeDefinition> attributes;

        public ObviTecDatabaseUserSynchronizationAction(ObviTecDatabaseUserSynchronizationActionParams _params, DAOContext context,
            IServiceProvider serviceProvider, Guid ruleActionId, Guid? ruleId)
            : base(context, serviceProvider, ruleActionId, ruleId)
        {
            this._params = _params;
        }

        public async Task AddToQueueAsync()
        {
            // Serializes the current parameters to JSON and passes them, with true, to the base
            // AddToQueueAsync overload.
            await AddToQueueAsync(JsonConvert.SerializeObject(_params), true);
        }

        /// <summary>
        /// Any failure is reported as "NOT SUCCEED"; MiveLinException is not logged here because
        /// SynchronizeUsersAsync and SynchronizeUserAsync log before throwing it.
        /// </summary>
        public async Task<string> DoActionWithResultAsync(){
            try
            {
                await DoActionAsync();
            }
            catch (MiveLinException)
            {
                return "NOT SUCCEED";
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "[ObviTecDatabaseUserSynchronizationAction] synchronization error!");
                return "NOT SUCCEED";
            }
            return "SUCCEED";
        }
        public async Task DoActionAsync()
        {
            logger.LogDebug("[ObviTecDatabaseUserSynchronizationAction] synchronization started!");

            // The view name is concatenated into the SELECT below, so it is checked first. A
            // rejected name ends the run with ObviTecException before any connection is opened.
            if(!ConnectionToDatabaseHelper.IsValidNameofView(_params.NameofView))
            {
                logger.LogDebug("[ObviTecDatabaseUserSynchronizationAction] Wrong View name '" + _params.NameofView + "'!");
                throw new ObviTecException();
            }

            // A missing DatabaseConnectionId becomes Guid.Empty here, and ConnectionToMSSQLDb
            // receives the first matching record or null.
            var databaseConnection = (await context.DatabaseConnectionRepository.GetAsync(_params.DatabaseConnectionId.GetValueOrDefault())).Data.FirstOrDefault();

            var connection = new ConnectionToMSSQLDatabase();
            // All rows are buffered before any local change is made, so reading finishes and the
            // reader is disposed before synchronization starts.
            var users = new List<APUser>();

            // Open a connection
            SqlConnection conn = connection.ConnectionToMSSQLDb(databaseConnection);
            try
            {
                await conn.OpenAsync();

                // Define the SQL query
                var select =
                 "SELECT * FROM " + _params.NameofView;

                try
                {
                    // Create a command
                    using SqlCommand command = new SqlCommand(select, conn);
                    // Execute the query and get the result
                    using SqlDataReader reader = await command.ExecuteReaderAsync();

                    while (await reader.ReadAsync())
                    {
                        // Columns are looked up by name, so the view must expose all ten of them.
                        // LOGIN goes through GetString with no DBNull check, so each row needs a
                        // login. Every other column turns a DBNull into a null property.
                        var APUser = new APUser
                        {
                            Login = reader.GetString(reader.GetOrdinal("LOGIN")),
                            Segemnt = reader.IsDBNull("SEGMENT") ? null : reader.GetString(reader.GetOrdinal("SEGMENT")),

                            Odbiorca = reader.IsDBNull("ODBIORCA") ? null : reader.GetString(reader.GetOrdinal("ODBIORCA")),
                            Symbol = reader.IsDBNull("SYMBOL") ? null : reader.GetString(reader.GetOrdinal("SYMBOL")),
                            NIP = reader.IsDBNull("NIP") ? null : reader.GetString(reader.GetOrdinal("NIP")),
                            ID_Kierunk = reader.IsDBNull("ID_KIERUNKU") ? null : reader.GetString(reader.GetOrdinal("ID_KIERUNKU")),
                            Email_Finansowy = reader.IsDBNull("EMAIL_FINANSOWY") ? null : reader.GetString(reader.GetOrdinal("EMAIL_FINANSOWY")),
                            Telefon = reader.IsDBNull("TELEFON") ? null : reader.GetString(reader.GetOrdinal("TELEFON")),
                            Email = reader.IsDBNull("EMAIL") ? null : reader.GetString(reader.GetOrdinal("EMAIL")),
                            Blokada = reader.IsDBNull("BLOKADA") ? null : reader.GetString(reader.GetOrdinal("BLOKADA")),

                        };
                        users.Add(APUser);
                    }
                }
                catch (Exception)
                {
                    throw;
                }

                // The connection is not used again after the reader closes, but it stays open
                // until the finally block. The counters this call fills are logged next.
                await SynchronizeUsersAsync(users);

                logger.LogDebug($"[ObviTecDatabaseUserSynchronizationAction] Users from Oracle count: {users.Count}");

                logger.LogDebug($"[ObviTecDatabaseUserSynchronizationAction] Added persons count: {addedPersons}");
                logger.LogDebug($"[ObviTecDatabaseUserSynchronizationAction] Updated persons count: {updatedPersons}");

                logger.LogDebug($"[ObviTecDatabaseUserSynchronizationAction] Added contacts count: {addedContacts}");
                logger.LogDebug($"[ObviTecDatabaseUserSynchronizationAction] Updated contacts count: {updatedContacts}");

                logger.LogDebug($"[ObviTecDatabaseUserSynchronizationAction] Added logins count: {addedUserLogins}");
                logger.LogDebug($"[ObviTecDatabaseUserSynchronizationAction] Updated logins count: {updatedUserLogins}");

                logger.LogDebug("[ObviTecDatabaseUserSynchronizationAction] synchronization completed!");
            }
            finally
            {
                // Disposes the connection on every exit path, including a failed OpenAsync, a read
                // error or a synchronization failure.
                conn?.Dispose();
            }
        }

        private async Task SynchronizeUsersAsync(List<APUser> users)
        {
            try
            {
                // Must run before the loop, because UpdatePersonAttributes looks up the
                // definitions in this field for every user.
                attributes = await GetPersonCustomAttributes();

                // Resolved once per run. A null result becomes Guid.Empty when it is passed to
                // AddOrUpdateLogin.
                var userRoleId = await context.Roles.GetRoleIdBySystemCode(SystemTypeCode.User_Role);

                // Users are processed one at a time in the order the view returned them. The first
                // failing user stops the loop, so later rows are not touched in this run.
                foreach (var u in users)
                {
                    await SynchronizeUserAsync(u, userRoleId);
                }

                // Reached only when every user synchronized without throwing, so a failure skips
                // this commit.
                await context.CommitAsync();
                    
            }
            catch (MiveLinException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                // Covers failures outside the per-user handler, such as loading the definitions,
                // the role lookup or the commit, and turns them into MiveLinException.
                logger.LogError(ex, "[MiveLinOracleUserSynchronizationAction] Synchronization users exception!");
                throw new MiveLinException();
            }
        }

        private async Task SynchronizeUserAsync(APUser user, Guid? userRoleId)
        {
            try
            {
                // The person comes first because the contact lookup, the relation and a new user
                // identity all use its Id.
                var person = await AddOrUpdatePerson(user);

                var contactId = await AddOrUpdateContact(user, person);

                if (contactId != null)
                {
                    await AddIfNotExistsContactRelation(person, contactId.Value);
                }
                // A user with an empty login still gets a person and a contact, but no UserLogin
                // or UserIdentity.
                if (!string.IsNullOrEmpty(user.Login)) 
                {
                    await AddOrUpdateLogin(user, person, userRoleId.GetValueOrDefault());
                }
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"[MiveLinOracleUserSynchronizationAction] Synchronize user with NR_EWIDENCYJNY {user.Login} error!");
                throw new MiveLinException();
            }
        }

        private async Task<Person> AddOrUpdatePerson(APUser user)
        {
            // Persons are matched by login, and a null login searches with an empty string.
            var person = await context.PersonDAORepository.GetPersonWithAttributeValuesByUserLogin(user.Login ?? "");

            if (person != null)
            {
                // An existing person is edited in place and saved through EditAsync, while a new
                // one goes through AddAsync. Each path increments its own counter.
                EditPerson(person, user);
                await new PersonRepositoryService(context, person).EditAsync();
                updatedPersons++;
            }
            else
            {
                person = GetNewPerson(user);
                await new PersonRepositoryService(context,person).AddAsync();
                addedPersons++;
            }

            return person;
        }
        private async Task <List<AttributeDefinition>> GetPersonCustomAttributes()
        {
            var attributesNames = new List<string>() { ATTRIBUTENAME_PERSON_NIP, ATTRIBUTENAME_PERSON_SEGMENT, ATTRIBUTENAME_PERSON_IDENTYFIKATORKIERUNKU };
            var attributes = new List<AttributeDefinition>();

            foreach (var attributeName in attributesNames)
            {
                var attribute = await context.AttributeDefinitionDAORepository.GetByName(attributeName);
                attributes.Add(attribute);
            }

            return attributes;
        }
        private void EditPerson(Person p, APUser u)
        {
            // Odbiorca and Symbol become the first and last name. In DisplayName a null part
            // concatenates as empty, so Odbiorca null and Symbol "X" give " X".
            p.FirstName = u.Odbiorca ?? "";
            p.LastName = u.Symbol ?? "";
            p.DisplayName = (u.Odbiorca + " " + u.Symbol);
            p.UserLogins = u.Login;
            p.ExternalKey = u.Login ?? "";
            // Only the exact, case-sensitive text "TAK" disables the person. "tak", an empty value
            // or null set Disabled to false, so a disabled person is re-enabled once the flag is
            // gone.
            p.Disabled = (u.Blokada ?? "") == "TAK";
            UpdatePersonAttributes(p, u);
        }

        private void UpdatePersonAttributes(Person p, APUser u)
        {
            // Gives a list to search and add to, both for persons loaded without attribute values
            // and for new persons.
            p.AttributeValues ??= new List<PersonAttributeValue>();

            // Each definition must have been found by GetPersonCustomAttributes, because its Id is
            // read without a null check.
            AttributeDefinition aNIP = attributes.FirstOrDefault(x => x.Name == ATTRIBUTENAME_PERSON_NIP);
            var atvNIP = p.AttributeValues.FirstOrDefault(x => x.AttributeId == aNIP.Id);

            // An existing value is always overwritten, even with null or empty, which clears it. A
            // new value is created only when the incoming text is non-empty. For example, NIP null
            // with no stored value adds nothing, while NIP null with a stored value sets
            // StringValue to null.
            if (atvNIP != null)
                EditAttributeValue(atvNIP, u.NIP);
            else
                if (!string.IsNullOrEmpty(u.NIP))
                {
                    var a = AddAttributeValue(aNIP, u.NIP);
                    p.AttributeValues.Add(a);
                }


            // The same rule as for NIP, applied to the segment column.
            AttributeDefinition aSEGMENT = attributes.FirstOrDefault(x => x.Name == ATTRIBUTENAME_PERSON_SEGMENT);
            var atvSEGMENT = p.AttributeValues.FirstOrDefault(x => x.AttributeId == aSEGMENT.Id);

            if (atvSEGMENT != null)
                EditAttributeValue(atvSEGMENT, u.Segemnt);
            else
            {
                if (!string.IsNullOrEmpty(u.Segemnt)) 
                { 
                    var a = AddAttributeValue(aSEGMENT, u.Segemnt);
                    p.AttributeValues.Add(a);
                }
            }

            // The same rule again, for the ID_KIERUNKU column.
            AttributeDefinition aIDENTYFIKATORKIERUNKU = attributes.FirstOrDefault(x => x.Name == ATTRIBUTENAME_PERSON_IDENTYFIKATORKIERUNKU);
            var atvIDENTYFIKATORKIERUNKU = p.AttributeValues.FirstOrDefault(x => x.AttributeId == aIDENTYFIKATORKIERUNKU.Id);

            if (atvIDENTYFIKATORKIERUNKU != null)
                EditAttributeValue(atvIDENTYFIKATORKIERUNKU, u.ID_Kierunk);
            else
            {
                if (!string.IsNullOrEmpty(u.ID_Kierunk))
                {
                    var a = AddAttributeValue(aIDENTYFIKATORKIERUNKU, u.ID_Kierunk);
                    p.AttributeValues.Add(a);
                }
            }

        }

        private void EditAttributeValue(PersonAttributeValue v, string newValue)
        {
            v.StringValue = newValue;
        }

        private PersonAttributeValue AddAttributeValue(AttributeDefinition a, string value)
        {
            // Each value gets a fresh Guid and the context's DralaDexId. DataType and OrderIndex
            // are copied from the definition, and a null OrderIndex is stored as 0.
            var result = new PersonAttributeValue()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                AttributeId = a.Id,
                StringValue = value,
                DataType = a.DataType,
                OrderIndex = a.OrderIndex.GetValueOrDefault()
            };

            return result;
        }

        private Person GetNewPerson(APUser u)
        {
            var p = new Person();
            p.FirstName = u.Odbiorca ?? "";
            p.LastName = u.Symbol ?? "";
            p.DisplayName = (u.Odbiorca + " " + u.Symbol);
            p.UserLogins = u.Login ?? "";
            // Language is set only for new persons, so edits keep an existing person's language.
            // Disabled is not set on this path.
            p.Language = LanguageCode.PL_PL;
            p.ExternalKey = u.Login ?? "";

            UpdatePersonAttributes(p, u);

            return p;
        }

        private async Task<Guid?> AddOrUpdateContact(APUser u, Person person)
        {
            // A contact is matched by the person's Id, not by login, so the person must already
            // have been found or added.
            var contact = await context.ContactRepository.GetContactByPersonId(person.Id);
            
            if (contact != null)
            {
                EditContact(contact, person, u);
                await context.ContactRepository.EditAsync(contact);
                updatedContacts++;
                return contact.Id;
            }
            else
            {
                contact = GetNewContact(person, u);
                await context.ContactRepository.AddAsync(contact);
                addedContacts++;
                return contact.Id;
            }
        }

        private async Task AddIfNotExistsContactRelation(Person person, Guid contactId)
        {
            // Checked first so that repeated runs for the same person and contact do not add a
            // second relation.
            var exists = await context.ContactRelationRepository.ExistsPersonContact(person.Id, contactId);

            if (!exists)
            {
                await context.ContactRelationRepository.AddAsync(GetNewContactRelation(person.Id, contactId));
            }
        }

        private ContactRelation GetNewContactRelation(Guid personId, Guid contactId)
        {
            return new ContactRelation
            {
                ContactId = contactId,
                PersonId = personId,
                CreatedDate = DateTime.UtcNow
            };
        }

        private void EditContact(Contact c, Person p, APUser u)
        {
            // Email, phone and proxy addresses are overwritten with the view's values, including
            // nulls, so a cleared column clears the contact field.
            c.Name = p.Name;
            c.EmailAddress = u.Email;
            c.MobilePhone = u.Telefon;
            c.ProxyEmailAddresses = u.Email_Finansowy;
            c.ExternalKey = u.Login ?? "";
        }

        private Contact GetNewContact(Person p, APUser u)
        {
            return new Contact
            {
                Name = p.Name,
                EmailAddress = u.Email,
                MobilePhone = u.Telefon,
                ExternalKey = u.Login ?? ""
            };
        }

        private async Task AddOrUpdateLogin(APUser u, Person person, Guid userRoleId)
        {
            // Logins are matched by username. If several share it, only the first one returned is
            // updated.
            var userLogins = await context.UserLoginRepository.GetUserLoginsByUsername(u.Login ?? "");

            var userLogin = userLogins.FirstOrDefault();

            if (userLogin != null)
            {
                EditUserLogin(userLogin, u);
                await context.UserLoginRepository.EditAsync(userLogin);
                updatedUserLogins++;
            }
            else
            {
                // With no existing login, a new identity linked to the person is built and the new
                // login points to it both as its default and in its UserIdentity list. The
                // identity is added to its repository before the login.
                var userIdentity = GetNewUserIdentity(person, userRoleId);
                userLogin = GetNewUserLogin(u, userIdentity);

                await context.UserIdentityRepository.AddAsync(userIdentity);
                await context.UserLoginRepository.AddAsync(userLogin);
                addedUserLogins++;
            }
        }

        private void EditUserLogin(UserLogin l, APUser u)
        {
            // Rebinds the login on every run to whichever DatabaseConnectionId the current
            // parameters name.
            l.Username = u.Login ?? "";
            l.EmailAddress = u.Email;
            l.DatabaseConnectionId = _params.DatabaseConnectionId;
            l.ExternalKey = u.Login ?? "";
        }

        private UserIdentity GetNewUserIdentity(Person p, Guid roleId)
        {
            var ui = new UserIdentity()
            {
                Id = Guid.NewGuid(),
                Name = "#Default",
                Person = p,
                PersonId = p.Id,
            };
            // The identity gets only the role passed in, which is the user role resolved once in
            // SynchronizeUsersAsync, or Guid.Empty.
            ui.UpdateRoles(new List<Guid>() { roleId });

            return ui;
        }
        private UserLogin GetNewUserLogin(APUser u, UserIdentity i)
        {
            // ProviderName is fixed to "MSSQL". DefaultUserIdentityId is taken from the identity's
            // Id, which GetNewUserIdentity assigned when it built the identity.
            var l = new UserLogin
            {
                Username = u.Login ?? "",
                ProviderName = "MSSQL",
                DatabaseConnectionId = _params.DatabaseConnectionId,
                EmailAddress = u.Email,
                PasswordEncryptionMethod = PasswordEncryptionMethod.Default,
                ExternalKey = u.Login ?? "",
                DefaultUserIdentityId = i.Id,
                UserIdentity = new List<UserIdentity>()
            };
            l.UserIdentity.Add(i);

            return l;
        }

    }
}
