/*
 * Reads every row of an Oracle view named in the action parameters and upserts it locally as a
 * person, a contact, a person–contact relation and a user login with a default identity.
 * Connection details come from a stored database connection record looked up by id. The view is
 * read fully into memory before any local writes start. For each row the external key decides
 * between adding and editing, and person and contact are committed on their own before the final
 * commit for relation and login.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Oracle.ManagedDataAccess.Client;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Tools.DatabaseConnectionTools;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.DataSources;
using Pelbefen.Domain.Entities.Roles;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.Core.RuleActions
{
    public class MiveLinImportUsersFromExternalDbAction : ImportUsersBaseAction, IRuleAction<string>
    {
        /// <summary>
        /// Holds the view name and connection id; it is set only in the constructor, and its JSON
        /// form is what gets queued.
        /// </summary>
        protected MiveLinImportUsersFromExternalDbActionParams _params { get; private set; }

        public bool IsQueuable { get; set; } = true;


        public MiveLinImportUsersFromExternalDbAction
            (
                MiveLinImportUsersFromExternalDbActionParams _params,
                DAOContext context,
                IServiceProvider serviceProvider,
                Guid ruleActionId,
                Guid? ruleId
                ) : base(context, serviceProvider, ruleActionId, ruleId)
        {
            this._params = _params;
        }

        public Task AddToQueueAsync()
        {
            // The queued payload is the JSON of the parameter object, so it carries the view name
            // and connection id.
            return AddToQueueAsync(JsonConvert.SerializeObject(this._params), true);
        }

        public async Task DoActionAsync()
        {
            var databaseConnectionRepository = context.DatabaseConnectionRepository;
            Guid? connectionId = _params.DatabaseConnectionId;
            // DatabaseConnectionId must be set, since .Value throws InvalidOperationException when
            // it is null.
            DataAccessResult<DatabaseConnection> dataConnection = await databaseConnectionRepository.GetAsync(connectionId.Value);
            // Each field takes the first returned record's value; with no record, FirstOrDefault
            // yields null and ToString throws NullReferenceException. ServiceName is passed as the
            // second connection argument.
            string ip = dataConnection.Data.Select(x => x.Server).FirstOrDefault().ToString();
            string protocol = dataConnection.Data.Select(x => x.ServiceName).FirstOrDefault().ToString();
            string username = dataConnection.Data.Select(x => x.UserName).FirstOrDefault().ToString();
            string password = dataConnection.Data.Select(x => x.DecryptedPassword).FirstOrDefault().ToString();

            OracleConnection? connection = null;
            try
            {
                logger.LogDebug("[DevTransImportUsersFromExternalDBAction] Import users started.");
                ConnectionToOracleDatabase toDB = new ConnectionToOracleDatabase();
                connection = await toDB.ConnectionToOracleDb(ip, protocol, username, password);
                // Open is called here, so the connection is open before any command is created.
                connection.Open();
                logger.LogDebug("[DevTransImportUsersFromExternalDBAction] Connected to db Oracle.");
            }
            catch (Exception ex)
            {
                // The error is logged with its message only. A connection that was created and not
                // yet closed is closed, then disposed.
                logger.LogError("[DevTransImportUsersFromExternalDBAction] Database connection error.");
                logger.LogError("[DevTransImportUsersFromExternalDBAction] " + ex.Message);
                if (connection != null && connection.State != System.Data.ConnectionState.Closed)
                {
                    connection.Close();
                }
                connection?.Dispose();
            }

            // Disposes the connection when the method exits, including when a later step throws.
            using var connectionScope = connection;

            // The view name is concatenated into the SQL text, so it is limited to letters,
            // digits, underscore, dollar, hash, dot and double quote. A null or non-matching name
            // throws ArgumentException before any command exists.
            if (_params.NameofView == null || !Regex.IsMatch(_params.NameofView, @"^[A-Za-z0-9_$#.""]+$"))
            {
                throw new ArgumentException("Invalid view name.");
            }

            using var command = connection.CreateCommand();
            command.CommandType = System.Data.CommandType.Text;
            // SELECT * means the columns are read by position below, so the view's column order
            // fixes the field mapping.
            command.CommandText = "SELECT * FROM " + _params.NameofView;

            using OracleDataReader reader = command.ExecuteReader();

            List<UserFromOracle> UsersFromOracle = new();
            while (reader.Read())
            {
                // Columns 0 to 5 map to external key, last name, first name, login, email and
                // phone, each converted with ToString. A view with fewer than six columns makes
                // the read throw.
                UserFromOracle user = new();
                user.ExternalKey   = reader.GetFieldValue<object>(0).ToString();
                user.LastName      = reader.GetFieldValue<object>(1).ToString();
                user.FirstName     = reader.GetFieldValue<object>(2).ToString();
                user.UserLogins    = reader.GetFieldValue<object>(3).ToString();
                user.EmailAddress  = reader.GetFieldValue<object>(4).ToString();
                user.StationaryPhone = reader.GetFieldValue<object>(5).ToString();
                UsersFromOracle.Add(user);
            }
            logger.LogDebug($"[DevTransImportUsersFromExternalDBAction] Users read: {UsersFromOracle.Count}");

            // All rows were collected first, so the reader is finished before any local write.
            foreach (UserFromOracle user in UsersFromOracle)
            {
                logger.LogDebug($"[DevTransImportUsersFromExternalDBAction] User external key: {user.ExternalKey} \r\n " +
                    $"User name: {user.FirstName} {user.LastName} \r\n " +
                    $"User logins: {user.UserLogins} \r\n " +
                    $"User email address: {user.EmailAddress} \r\n " +
                    $"User phone: {user.StationaryPhone}");

                // A fresh Person is built for each row. Its Name is copied to the contact below
                // whether or not this object is the one saved.
                Person person = new Person();
                person.ExternalKey = user.ExternalKey;
                person.LastName = user.LastName;
                person.FirstName = user.FirstName;
                person.UserLogins = user.UserLogins;
                person.Language = LanguageCode.EN_US;

                // Reuses connectionId as scratch, so after the first row that variable no longer
                // holds the connection id. Later code reads _params.DatabaseConnectionId instead.
                connectionId = await context.PersonDAORepository.GetPersonIdByExternalKey(user.ExternalKey);
                Guid? personId = connectionId;
                // A new person keeps the id of the Person built above. An existing one is loaded
                // by the looked-up id and has its names, login and language overwritten, while its
                // stored external key is kept.
                if (await context.PersonDAORepository.CheckUserByExternalKey(user.ExternalKey) == false)
                {
                    logger.LogDebug($"[DevTransImportUsersFromExternalDBAction] Adding user to database");
                    personId = person.Id;
                    await new PersonRepositoryService(context, person).AddAsync();
                    await context.CommitAsync();
                }
                else
                {
                    // .Result blocks on the fetch, and the first matching record is edited.
                    Person personUpdate = context.PersonDAORepository.GetAsync(personId.Value).Result.Data.FirstOrDefault();
                    logger.LogDebug($"[DevTransImportUsersFromExternalDBAction] Updating user in database, existing user: {personUpdate.Id}");
                    personUpdate.LastName = user.LastName;
                    personUpdate.FirstName = user.FirstName;
                    personUpdate.UserLogins = user.UserLogins;
                    personUpdate.Language = LanguageCode.EN_US;
                    await new PersonRepositoryService(context, personUpdate).EditAsync();
                    await context.CommitAsync();
                }

                Contact contact = new Contact();
                contact.Name = person.Name;
                contact.EmailAddress = user.EmailAddress;
                contact.StationaryPhone = user.StationaryPhone;
                contact.ExternalKey = user.ExternalKey;

                // Same add-or-edit pattern as the person, keyed by the same external key.
                // contactId ends up as the new contact's id or the stored one.
                connectionId = await context.ContactRepository.GetContactIdByExternalKey(user.ExternalKey);
                Guid? contactId = connectionId;
                if (await context.ContactRepository.CheckContactByExternalKey(user.ExternalKey) == false)
                {
                    contactId = contact.Id;
                    logger.LogDebug($"[DevTransImportUsersFromExternalDBAction] Adding contact to database");
                    await context.ContactRepository.AddAsync(contact);
                    await context.CommitAsync();
                }
                else
                {
                    Contact contactUpdate = context.ContactRepository.GetAsync(contactId.Value).Result.Data.FirstOrDefault();
                    contactUpdate.Name = person.Name;
                    contactUpdate.EmailAddress = user.EmailAddress;
                    contactUpdate.StationaryPhone = user.StationaryPhone;
                    logger.LogDebug($"[DevTransImportUsersFromExternalDBAction] Updating contact, existing contact: {contactUpdate.Id}");
                    await context.ContactRepository.EditAsync(contactUpdate);
                    await context.CommitAsync();
                }

                // No commit follows this step. The relation is saved by the commit after the login
                // step.
                if (await context.ContactRelationRepository.ExistsPersonContact(personId.Value, contactId.Value) == false)
                {
                    logger.LogDebug($"[DevTransImportUsersFromExternalDBAction] Adding contact relation");
                    ContactRelation contactRelation = new ContactRelation();
                    contactRelation.ContactId = contactId.Value;
                    contactRelation.PersonId = personId;
                    await context.ContactRelationRepository.AddAsync(contactRelation);
                }
                else
                {
                    logger.LogDebug($"[DevTransImportUsersFromExternalDBAction] Relation already exists");
                }

                // The login and its '#Default' identity are built for every row but stored only
                // when no login has this external key. For an existing login, only its username,
                // connection id, email and key change, and the new identity is dropped.
                UserLogin login = new UserLogin();
                login.Username = user.UserLogins;
                login.ProviderName = "Oracle";
                login.DatabaseConnectionId = _params.DatabaseConnectionId;
                login.EmailAddress = user.EmailAddress;
                login.ExternalKey = user.ExternalKey;
                // The identity links to the person resolved above, either the new one or the
                // existing one.
                UserIdentity defaultIdentity = new()
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    Name = "#Default",
                    PersonId = personId.Value
                };
                login.DefaultUserIdentityId = defaultIdentity.Id;
                login.UserIdentity = new List<UserIdentity>();
                login.UserIdentity.Add(defaultIdentity);

                // Runs once per row. The first user-type role becomes the identity's only role,
                // and First throws if there is none.
                var roles = await context.Roles.GetBySystemCode(SystemTypeCode.User_Role, null);
                var role_basic_Id = roles.Data!.First().Id;
                defaultIdentity.UpdateRoles(new List<Guid> { role_basic_Id });

                // Looked up before the existence check, as for person and contact.
                Guid loginId = await context.UserLoginRepository.GetLoginIdByExternalKey(user.ExternalKey);

                if (await context.UserLoginRepository.CheckLoginByExternalKey(user.ExternalKey) == false)
                {
                    logger.LogDebug($"[DevTransImportUsersFromExternalDBAction] Adding user login and identity");
                    await context.UserLoginRepository.AddAsync(login);
                    await context.UserIdentityRepository.AddAsync(defaultIdentity);
                }
                else
                {
                    UserLogin loginUpdate = context.UserLoginRepository.GetAsync(loginId).Result.Data.FirstOrDefault();
                    logger.LogDebug($"[DevTransImportUsersFromExternalDBAction] Updating existing user login: {loginUpdate.Id}");
                    loginUpdate.Username = user.UserLogins;
                    loginUpdate.DatabaseConnectionId = _params.DatabaseConnectionId;
                    loginUpdate.EmailAddress = user.EmailAddress;
                    loginUpdate.ExternalKey = user.ExternalKey;
                    await context.UserLoginRepository.EditAsync(loginUpdate);
                }
                // A failed final commit is logged and rethrown, which stops the import and is
                // reported to the caller. Person and contact for this row were already
                // committed separately.
                try
                {
                    await context.CommitAsync();
                }
                catch (Exception ex)
                {
                    logger.LogError("[DevTransImportUsersFromExternalDBAction] Error writing data to the database.");
                    logger.LogError(ex, "[DevTransImportUsersFromExternalDBAction]");
                    throw;
                }
            }

            // Reached only when every row succeeded. An exception earlier still releases the
            // reader, command and connection when the method exits.
            connection.Close();
            connection.Dispose();
        }

        /// <summary>
        /// Gives callers a status instead of an exception. Any failure, including the view name
        /// check, is logged and returns the failure string; normal completion returns the success
        /// string.
        /// </summary>
        public async Task<string> DoActionWithResultAsync()
        {
            try
            {
                await DoActionAsync();
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "[SynchronizeUsersWithExternalDb] synchronization problem!");
                return "NOT SUCCEED";
            }
            return "SUCCEED";
        }

        /// <summary>
        /// Holds one view row as strings until it is mapped onto the local entities.
        /// </summary>
        public class UserFromOracle
        {
            public string ExternalKey { get; set; }

            public string LastName { get; set; }

            public string FirstName { get; set; }

            public string UserLogins { get; set; }

            public string EmailAddress { get; set; }

            public string StationaryPhone { get; set; }

            public Guid DatabaseConnectionId { get; set; }

            public string ProviderName { get; set; }

        }
    }
}
