/*
 * Reads every row of a configured Oracle view into OracleUser records and upserts them into the
 * local data context. It first creates any missing organizations by name, then for each user it
 * adds or updates a person, contact, contact relation, organization membership and login with
 * identity. A single CommitAsync runs after the user loop. Each failure is logged where it happens
 * and rethrown as the message-less MiveLinException, which DoActionWithResultAsync turns into "NOT
 * SUCCEED". The instance counters are raised during the run and logged at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Tools.DatabaseConnectionTools;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Microsoft.Extensions.Logging;

namespace Pelbefen.BusinessLogic.Services.Core.RuleActions
{
	public class MiveLinOracleUserSynchronizationAction : ImportUsersBaseAction, IRuleAction<string>
	{
		/// <summary>
		/// Run totals that the helpers increment and DoActionAsync logs; they start at zero only
		/// when the instance is constructed.
		/// </summary>
		private int addedPersons = 0;
		private int updatedPersons = 0;
		private int addedOrganizaions = 0;
		private int addedContacts = 0;
		private int updatedContacts = 0;
		private int addedOrganizationPersons = 0;
		private int updatedOrganizationPersons = 0;
		private int addedUserLogins = 0;
		private int updatedUserLogins = 0;

		public bool IsQueuable { get; set; } = true;

		public MiveLinOracleUserSynchronizationAction(MiveLinOracleUserSynchronizationActionParams _params, DAOContext context, IServiceProvider serviceProvider, Guid ruleActionId, Guid? ruleId)
			: base(context, serviceProvider, ruleActionId, ruleId)
		{
			this._params = _params;
		}


		/// <summary>
		/// Supplies the view name and the database connection id for both the query and the new or
		/// edited logins.
		/// </summary>
		protected MiveLinOracleUserSynchronizationActionParams _params { get; private set; }


		/// <summary>
		/// Queues the action with its parameters serialized to JSON, so a later run can rebuild
		/// them.
		/// </summary>
		public Task AddToQueueAsync()
		{
			return AddToQueueAsync(JsonConvert.SerializeObject(_params), true);
		}

		public async Task DoActionAsync()
		{
			logger.LogDebug("[MiveLinOracleUserSynchronizationAction] synchronization started!");

			// The view name is put straight into the SELECT text below, so it has to pass this
			// check before any connection is made.
			if (!ConnectionToDatabaseHelper.IsValidNameofView(_params.NameofView))
			{
				logger.LogDebug("[MiveLinOracleUserSynchronizationAction] Wrong View name '" + _params.NameofView + "'!");
				throw new MiveLinException();
			}

			// A null DatabaseConnectionId becomes Guid.Empty for the lookup.
			var databaseConnectionResult = 
				await context.DatabaseConnectionRepository.GetAsync(_params.DatabaseConnectionId.GetValueOrDefault());
			var databaseConnection =  
				databaseConnectionResult.Data.FirstOrDefault();

			var host = databaseConnection.Server;
			var serviceName = databaseConnection.ServiceName;
			var userName = databaseConnection.UserName;
			var password = databaseConnection.DecryptedPassword;
			var oracleConnection = new ConnectionToOracleDatabase();
			List<OracleUser> users = new List<OracleUser>();
			using (var connection = await oracleConnection.ConnectionToOracleDb(host, serviceName, userName, password))
			{
				try
				{
					connection.Open();
					// Every column of the view is selected, but only the ones named below are
					// read, by ordinal lookup on their names.
					using (var command = new Oracle.ManagedDataAccess.Client.OracleCommand($"SELECT * FROM {_params.NameofView}", connection))
					{
						using (var reader = command.ExecuteReader())
						{
							while (reader.Read())
							{
								var user = new OracleUser();
								// ID, NAZWISKO, IMIE and NR_EWIDENCYJNY are read without a DBNull
								// check. A null in any of them throws and aborts the whole read as
								// MiveLinException.
								user.ID = reader.GetInt32(reader.GetOrdinal("ID"));
								user.LastName = reader.GetString(reader.GetOrdinal("NAZWISKO"));
								user.FirstName = reader.GetString(reader.GetOrdinal("IMIE"));
								// The optional columns turn DBNull into null, so downstream code
								// tests them with string.IsNullOrEmpty.
								user.UserLogin = reader.IsDBNull(reader.GetOrdinal("UZYTKOWNIK_ORACLE")) ? null : reader.GetString(reader.GetOrdinal("UZYTKOWNIK_ORACLE"));
								user.EmailAddress = reader.IsDBNull(reader.GetOrdinal("E_MAIL")) ? null : reader.GetString(reader.GetOrdinal("E_MAIL"));
								user.PhoneNumber = reader.IsDBNull(reader.GetOrdinal("TELEFON")) ? null : reader.GetString(reader.GetOrdinal("TELEFON"));
								user.IdentificationNumber = reader.GetInt32(reader.GetOrdinal("NR_EWIDENCYJNY"));
								user.JobTitle = reader.IsDBNull(reader.GetOrdinal("STANOWISKO")) ? null : reader.GetString(reader.GetOrdinal("STANOWISKO"));
								user.Department = reader.IsDBNull(reader.GetOrdinal("STRUKTURA")) ? null : reader.GetString(reader.GetOrdinal("STRUKTURA"));
								// Organization names are trimmed, so " Sales " and "Sales" become
								// one organization key.
								user.Organization = reader.IsDBNull(reader.GetOrdinal("ORGANIZACJA")) ? null : reader.GetString(reader.GetOrdinal("ORGANIZACJA"))?.Trim();
								users.Add(user);
							}
						}
					}
				}
				catch (Exception ex)
				{
					logger.LogError(ex, "[MiveLinOracleUserSynchronizationAction] Getting data from Oracle exception!");
					throw new MiveLinException();
				}
			}

			// Runs only after the reader is closed, with the full list already in memory.
			await SynchronizeUsersAsync(users);

			logger.LogDebug($"[MiveLinOracleUserSynchronizationAction] Users from Oracle count: {users.Count}");
			logger.LogDebug($"[MiveLinOracleUserSynchronizationAction] Added organizations count: {addedOrganizaions}");
			logger.LogDebug($"[MiveLinOracleUserSynchronizationAction] Added persons count: {addedPersons}");
			logger.LogDebug($"[MiveLinOracleUserSynchronizationAction] Updated persons count: {updatedPersons}");
			logger.LogDebug($"[MiveLinOracleUserSynchronizationAction] Added contacts count: {addedContacts}");
			logger.LogDebug($"[MiveLinOracleUserSynchronizationAction] Updated contacts count: {updatedContacts}");
			logger.LogDebug($"[MiveLinOracleUserSynchronizationAction] Added organizationPerson count: {addedOrganizationPersons}");
			logger.LogDebug($"[MiveLinOracleUserSynchronizationAction] Updated organizationPerson count: {updatedOrganizationPersons}");
			logger.LogDebug($"[MiveLinOracleUserSynchronizationAction] Added logins count: {addedUserLogins}");
			logger.LogDebug($"[MiveLinOracleUserSynchronizationAction] Updated logins count: {updatedUserLogins}");
			logger.LogDebug("[MiveLinOracleUserSynchronizationAction] synchronization completed!");
		}

		/// <summary>
		/// Turns every failure into the text result. MiveLinException is already logged where it is
		/// thrown, so only other exceptions are logged here.
		/// </summary>
		public async Task<string> DoActionWithResultAsync()
		{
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
				logger.LogError(ex, "[MiveLinOracleUserSynchronizationAction] synchronization error!");
				return "NOT SUCCEED";
			}

			// Reached only when DoActionAsync completes without throwing.
			return "SUCCEED";
		}

		private async Task SynchronizeUsersAsync(List<OracleUser> users)
		{
			try
			{
				// Distinct uses case-sensitive string equality, so "Sales" and "sales" produce two
				// organizations.
				var organizationNames = users
					.Where(x => !string.IsNullOrEmpty(x.Organization))
					.Select(x => x.Organization)
					.Distinct()
					.ToList();

				var organizations = await SynchronizeOrganizationsAsync(organizationNames);

				// Looked up once and reused for every new identity; a missing role reaches
				// AddOrUpdateLogin as Guid.Empty.
				var userRoleId = await context.Roles.GetRoleIdBySystemCode(SystemTypeCode.User_Role);

				foreach (var user in users)
				{
					// The lookup cannot miss: the dictionary keys were built from the same
					// non-empty Organization values.
					await SynchronizeUserAsync(user, string.IsNullOrEmpty(user.Organization) ? null : organizations[user.Organization], userRoleId);
				}

				// One commit covers all users, and it is reached only if no user failed.
				await context.CommitAsync();

			}
			catch (MiveLinException ex)
			{
				throw ex;
			}
			catch (Exception ex)
			{
				// Failures that are not already MiveLinException are logged here and converted to
				// it.
				logger.LogError(ex, "[MiveLinOracleUserSynchronizationAction] Synchronization users exception!");
				throw new MiveLinException();
			}
		}

		private async Task<Dictionary<string, Guid>> SynchronizeOrganizationsAsync(List<string> oracleOrganizations)
		{
			Dictionary<string, Guid> organizations = new Dictionary<string, Guid>();

			var organizationTypesResult = await context.OrganizationTypesRepository.GetAllWithSystemCode(OrganizationTypeCode.OurOrganization, null, new DataQuery());
			// If no organization type has this system code, the id is null, and new organizations
			// get Guid.Empty as their type.
			Guid? organizationTypeId = organizationTypesResult.Data.FirstOrDefault()?.Id;

			foreach (var org in oracleOrganizations)
			{
				Guid organizationId = await AddOrUpdateOrganization(org, organizationTypeId);
				// Dictionary.Add would throw on a duplicate key, but the names arriving here are
				// already distinct.
				organizations.Add(org, organizationId);
			}

			return organizations;
		}

		private async Task SynchronizeUserAsync(OracleUser user, Guid? organizationId, Guid? userRoleId)
		{
			// The order matters. The contact is found by person.Id, the relation needs the contact
			// id, and the membership needs the person. A failure for one user aborts all remaining
			// users.
			try
			{
				//PERSON
				var person = await AddOrUpdatePerson(user);

				//CONTACT
				var contactId = await AddOrUpdateContact(user, person);
				if (contactId != null) await AddIfNotExistsContactRelation(person, contactId.Value);

				//ORGANIZATION PERSON
				if(organizationId != null) await AddOrUpdateOrganizationPerson(person, organizationId.Value, user);

				//LOGIN, USER IDENTITY
				if (!string.IsNullOrEmpty(user.UserLogin) || !string.IsNullOrEmpty(user.EmailAddress))
					await AddOrUpdateLogin(user, person, userRoleId.GetValueOrDefault());
			}
			catch (Exception ex)
			{
				logger.LogError(ex, $"[MiveLinOracleUserSynchronizationAction] Synchronize user with NR_EWIDENCYJNY {user.IdentificationNumber} error!");
				throw new MiveLinException();
			}
		}

		private async Task<Person> AddOrUpdatePerson(OracleUser user)
		{
			// People are matched by Oracle login only. A user without one is not matched and
			// gets a new person.
			Person person = string.IsNullOrEmpty(user.UserLogin) ? null : await context.PersonDAORepository.GetPersonByUserLogin(user.UserLogin);

			// An existing person is updated in place; otherwise a new one is built and added.
			if (person != null)
			{
				EditPerson(person, user);
				await new PersonRepositoryService(context, person).EditAsync();

				updatedPersons++;
			}
			else
			{
				person = GetNewPerson(user);
				await new PersonRepositoryService(context, person).AddAsync();

				addedPersons++;
			}

			return person;
		}

		private async Task AddOrUpdateLogin(OracleUser u, Person person, Guid userRoleId)
		{
			UserLogin userLogin = null;
			// Logins are matched only by Oracle username. A row with only an email never finds
			// one, so each run adds a new identity and a login with an empty username.
			if (!string.IsNullOrEmpty(u.UserLogin))
			{
				var logins = await context.UserLoginRepository.GetUserLoginsByUsername(u.UserLogin);
				userLogin = logins.FirstOrDefault();
			}
			if (userLogin != null)
			{
				EditUserLogin(userLogin, u);
				await context.UserLoginRepository.EditAsync(userLogin);
				updatedUserLogins++;
			}
			else
			{
				UserIdentity userIdentity = GetNewUserIdentity(person, userRoleId);
				userLogin = GetNewUserLogin(u, userIdentity);

				// The identity is added before the login that references it through
				// DefaultUserIdentityId.
				await context.UserIdentityRepository.AddAsync(userIdentity);
				await context.UserLoginRepository.AddAsync(userLogin);

				addedUserLogins++;
			}
		}

		private async Task<Guid> AddOrUpdateOrganization(string organizationName, Guid? organizationTypeId)
		{
			// Matching is by exact name. A found organization is returned unchanged and is not
			// counted.
			var organization = await context.OrganizationsRepository.GetOrganizationByName(organizationName);
			if (organization != null)
			{
				return organization.Id;
			}

			organization = GetNewOrganization(organizationName, organizationTypeId.GetValueOrDefault());

			await context.OrganizationsRepository.AddAsync(organization);

			addedOrganizaions++;

			return organization.Id;
		}

		private async Task<Guid?> AddOrUpdateContact(OracleUser u, Person person)
		{
			// At most one contact per person is used: whichever GetContactByPersonId returns.
			Contact contact = await context.ContactRepository.GetContactByPersonId(person.Id);
			if (contact != null)
			{
				EditContact(contact, person, u);
				await context.ContactRepository.EditAsync(contact);
				updatedContacts++;
				return contact.Id;
			}

			contact = GetNewContact(person, u);

			await context.ContactRepository.AddAsync(contact);
			addedContacts++;
			return contact.Id;
		}

		private async Task AddOrUpdateOrganizationPerson(Person person, Guid organizationId, OracleUser user)
		{
			// Membership is keyed on the organization and person pair; only job title and
			// department are refreshed.
			OrganizationPerson organizationPerson = await context.OrganizationPersonRepository.GetOrganizationPerson(organizationId, person.Id);
			if (organizationPerson != null)
			{
				EditOrganizationPerson(organizationPerson, user);
				await context.OrganizationPersonRepository.EditAsync(organizationPerson);
				updatedOrganizationPersons++;
			}
			else
			{
				organizationPerson = GetNewOrganizationPerson(person, organizationId, user);
				await context.OrganizationPersonRepository.AddAsync(organizationPerson);
				addedOrganizationPersons++;
			}
		}

		private async Task AddIfNotExistsContactRelation(Person person, Guid contactId)
		{
			// The relation is only ever added, never updated, so repeated runs leave a single
			// link.
			bool existsRelation = await context.ContactRelationRepository.ExistsPersonContact(person.Id, contactId);

			if (!existsRelation)
			{
				await context.ContactRelationRepository.AddAsync(GetNewContactRelation(person.Id, contactId));
			}
		}

		private void EditPerson(Person p, OracleUser u)
		{
			// Names fall back to "", so FirstName "A" and LastName "B" give DisplayName "A B".
			p.FirstName = u.FirstName ?? "";
			p.LastName = u.LastName ?? "";
			p.DisplayName = p.FirstName + " " + p.LastName;
			// This path is reached only for a person found by a non-empty login, so UserLogin is
			// not null here.
			p.UserLogins = u.UserLogin;
			p.ExternalKey = u.UserLogin ?? "";
		}

		private Person GetNewPerson(OracleUser u)
		{
			Person p = new Person();
			p.FirstName = u.FirstName ?? "";
			p.LastName = u.LastName ?? "";
			p.DisplayName = p.FirstName + " " + p.LastName;
			p.UserLogins = u.UserLogin ?? "";
			// New persons always get Polish as their language; edits leave the language as it is.
			p.Language = LanguageCode.PL_PL;
			p.ExternalKey = u.UserLogin ?? "";
			return p;
		}

		private void EditUserLogin(UserLogin l, OracleUser u)
		{
			// The login was found by this same username, so Username stays the same; the email is
			// overwritten, even with null.
			l.Username = u.UserLogin ?? "";
			l.EmailAddress = u.EmailAddress;
			l.DatabaseConnectionId = _params.DatabaseConnectionId;
			l.ExternalKey = u.UserLogin ?? "";
		}

		private UserIdentity GetNewUserIdentity(Person p, Guid roleId)
		{
			// The Id is set here so GetNewUserLogin can reference it before anything is saved.
			UserIdentity userIdentity = new UserIdentity
			{
				Id = Guid.NewGuid(),
				Name = "#Default",
				Person = p,
				PersonId = p.Id,
			};
			// The identity gets exactly one role, the user role found in SynchronizeUsersAsync.
			userIdentity.UpdateRoles(new List<Guid> { roleId });
			return userIdentity;
		}

		private UserLogin GetNewUserLogin(OracleUser u, UserIdentity i)
		{
			UserLogin userLogin = new UserLogin()
			{
				PasswordEncryptionMethod = PasswordEncryptionMethod.Default
			};
			userLogin.Username = u.UserLogin ?? "";
			// Marks logins created by this action and ties them to the source connection on the
			// next line.
			userLogin.ProviderName = "Oracle";
			userLogin.DatabaseConnectionId = _params.DatabaseConnectionId;
			userLogin.EmailAddress = u.EmailAddress;
			userLogin.ExternalKey = u.UserLogin ?? "";
			// 32 random bytes give a 64-character hex string, which is not returned or stored
			// anywhere else.
			userLogin.SetPassword(Convert.ToHexString(RandomNumberGenerator.GetBytes(32))); // Password = random value
			userLogin.DefaultUserIdentityId = i.Id;

			userLogin.UserIdentity = new List<UserIdentity>();
			userLogin.UserIdentity.Add(i);

			return userLogin;
		}

		private Organization GetNewOrganization(string organizationName, Guid organizationTypeId)
		{
			Organization organization = new Organization
			{
				Id = Guid.NewGuid(),
				OrganizationTypeId = organizationTypeId,
				OrganizationType = new OrganizationType() { Id = organizationTypeId },
				Name = organizationName
			};
			return organization;
		}

		private void EditContact(Contact c, Person p, OracleUser u)
		{
			// The contact name comes from the person, which has already been added or edited for
			// this user.
			c.Name = p.Name;
			c.EmailAddress = u.EmailAddress;
			c.MobilePhone = u.PhoneNumber;
			c.ExternalKey = u.UserLogin ?? "";
		}

		private Contact GetNewContact(Person p, OracleUser u)
		{
			return new Contact
			{
				Name = p.Name,
				EmailAddress = u.EmailAddress,
				MobilePhone = u.PhoneNumber,
				ExternalKey = u.UserLogin ?? ""
			};
		}

		private void EditOrganizationPerson(OrganizationPerson op, OracleUser u)
		{
			op.JobTitle = u.JobTitle;
			op.Department = u.Department;
		}

		private OrganizationPerson GetNewOrganizationPerson(Person p, Guid organizationId, OracleUser u)
		{
			return new OrganizationPerson
			{
				Id = Guid.NewGuid(),
				PersonId = p.Id,
				OrganizationId = organizationId,
				JobTitle = u.JobTitle,
				Department = u.Department,
			};
		}

		private ContactRelation GetNewContactRelation(Guid personId, Guid contactId)
		{
			// CreatedDate is recorded in UTC when the relation is first added.
			return new ContactRelation
			{
				ContactId = contactId,
				PersonId = personId,
				CreatedDate = DateTime.UtcNow
			};
		}
	}

	/// <summary>
	/// One row of the Oracle view. ID and IdentificationNumber are required integers, the login,
	/// contact and job fields may be null, and Organization is trimmed.
	/// </summary>
	public class OracleUser
	{
		public int ID { get; set; }
		public string LastName { get; set; }
		public string FirstName { get; set; }
		public string UserLogin { get; set; }
		public string EmailAddress { get; set; }
		public string PhoneNumber { get; set; }
		/// <summary>
		/// Identifies the failing row in the per-user error log.
		/// </summary>
		public int IdentificationNumber { get; set; }
		public string JobTitle { get; set; }
		public string Department { get; set; }
		public string Organization { get; set; }
	}

	/// <summary>
	/// A failure signal with no message or inner exception; details are logged before it is thrown.
	/// </summary>
	public class MiveLinException : Exception
	{
		public MiveLinException() { }
	}
}
