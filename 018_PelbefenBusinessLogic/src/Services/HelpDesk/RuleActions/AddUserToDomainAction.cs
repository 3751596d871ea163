/*
 * Creates a directory user account from an issue's attribute values as a rule action, then records
 * the new account in the database. DoActionWithResultAsync calls AddUserToDomain. That method
 * loads the domain controller and the issue, reads the name, login and optional fields from the
 * issue's attribute values, and builds a map of extra directory attributes from the configured
 * mappings. It hands both to DirectoryServiceAccountManagement, and AddNewPerson then stores the
 * returned principal as a person, a configuration item and an issue relation. All steps share the
 * context and issueId given to the IssueAction base, along with the parameters captured at
 * construction.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Domain.Entities.DataSources;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Shared.Cryptography;
using Pelbefen.BusinessLogic.Services.CMDB;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Tools;
using Pelbefen.DataAccess.Core.Context;
using System.DirectoryServices.AccountManagement;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class AddUserToDomainAction : IssueAction, IRuleAction<string?>
    {
        /// <summary>
        /// Holds the whole configuration of the action: attribute ids, mappings, target container,
        /// encrypted password, display name template and principal name suffix.
        /// </summary>
        private AddUserToDomainActionParams _params;
        private readonly ILogger<RulesInvoker> logger;

        public bool IsQueuable { get; set; }

        public AddUserToDomainAction(Guid issueId, AddUserToDomainActionParams _params, DAOContext context, IServiceProvider serviceProvider, Guid ruleActionId, Guid? ruleId, Guid? workflowNodeId = null) : base(issueId, ruleActionId, ruleId, workflowNodeId, context)
        {
            this._params = _params;
            // The logger uses the RulesInvoker category, so this action's messages are logged
            // under the invoker's name.
            logger = (ILogger<RulesInvoker>)serviceProvider.GetService(typeof(ILogger<RulesInvoker>));

            // Copied from the parameters so a caller can choose between running the action now and
            // queuing it.
            IsQueuable = _params.IsQueuable;
        }

        public Task AddToQueueAsync()
        {
            // Only the parameters are serialized; the issue, rule and node ids were already handed
            // to the base constructor.
            return AddToQueueAsync(JsonConvert.SerializeObject(_params), true);
        }
        /// <summary>
        /// Runs the action and discards the result string.
        /// </summary>
        public virtual async Task DoActionAsync()
        {
            await DoActionWithResultAsync();
        }

        public async Task<string?> DoActionWithResultAsync()
        {
            // The fixed string "SUCCEED" comes back only when AddUserToDomain completes; any
            // exception reaches the caller, so no failure string is ever returned.
            try
            {
                await AddUserToDomain();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return "SUCCEED";
        }

        private async Task AddUserToDomain()
        {
            // The domain controller must exist, because its name and credentials are needed to
            // connect to the directory later.
            DomainController? domain = (await context.DomainControllerRepository.GetAsync(_params.DomainControllerId)).Data.FirstOrDefault();

            if (domain == null)
            {
                throw new Exception($"[AddUserToDomainAction] Domain controller is NULL!");
            }

            // Attribute values are loaded with the issue so that every lookup by AttributeId below
            // runs on the in-memory collection.
            Issue issue = (await context.IssueRepository.GetAsync(issueId, new DataQuery().AddWith(nameof(Issue.AttributeValues)))).Data.FirstOrDefault();

            // The first name is checked before the mapping loop and the last name and user name
            // after it; any failed check throws before anything is written to the directory or
            // database.
            var firstNameAttribute = issue.AttributeValues?.Where(x => x.AttributeId == _params.FirstNameAttributeId).FirstOrDefault();

            if (firstNameAttribute == null)
            {
                throw new Exception($"[AddUserToDomainAction] Attribute first name is NULL!");
            }

            // Keyed by destination directory attribute name. TryAdd keeps the first value offered,
            // so if mappings A and B both target "title", only A's value is sent.
            Dictionary<string, string> attributes = new Dictionary<string, string>();
            foreach (var attribute in _params.Mappings)
            {
                // Mappings with an unparsable source id or an empty destination are skipped
                // silently.
                if (!Guid.TryParse(attribute.SourceAttributeId, out var sourceAttributeId))
                    continue;

                if (string.IsNullOrEmpty(attribute.DestinationAttribute))
                    continue;

                // A regular attribute value on the issue wins; only when the issue has no value
                // for this id is the id looked up as a system attribute definition.
                var attrValue = issue.AttributeValues?.FirstOrDefault(x => x.AttributeId == sourceAttributeId);
                if (attrValue != null) // from regular attribute
                {
                    attributes.TryAdd(attribute.DestinationAttribute, attrValue.StringValue);
                }
                else // from system attribute
                {
                    var attrDefinition = (await context.AttributeDefinitionDAORepository.GetAsync(sourceAttributeId)).Data.FirstOrDefault();
                    if (attrDefinition != null && attrDefinition.SystemAttributeCode != null)
                    {
                        // The four person-valued system codes below resolve to person ids, and
                        // their values come from those people rather than from the issue.
                        List<Guid> peopleIds = new List<Guid>();

                        if (attrDefinition.SystemAttributeCode == SystemAttributeCode.IssuePersons)
                        {
                            peopleIds = await context.IssueRepository.GetAllRelatedPersonIds(issue.Id);
                        }
                        else if (attrDefinition.SystemAttributeCode == SystemAttributeCode.IssueObserverPerson)
                        {
                            peopleIds = await context.IssueRepository.GetObserverIds(issue.Id);
                        }
                        else if (attrDefinition.SystemAttributeCode == SystemAttributeCode.IssueAssigneePerson)
                        {
                            peopleIds = await context.IssueRepository.GetAssigneePersonIds(issue.Id);
                        }
                        else if (attrDefinition.SystemAttributeCode == SystemAttributeCode.IssueReporter)
                        {
                            // The reporter contributes at most one id, and none when the issue has
                            // no reporter.
                            if (issue.ReporterId != null)
                                peopleIds.Add((Guid)issue.ReporterId);
                        }

                        if (attrDefinition.SystemAttributeCode == SystemAttributeCode.IssuePersons ||
                            attrDefinition.SystemAttributeCode == SystemAttributeCode.IssueObserverPerson ||
                            attrDefinition.SystemAttributeCode == SystemAttributeCode.IssueAssigneePerson ||
                            attrDefinition.SystemAttributeCode == SystemAttributeCode.IssueReporter)
                        {
                            // Every person's DirectoryServiceDn is offered, but TryAdd keeps only
                            // the first person found. With three assignees, only the first one
                            // that has a person record supplies the value.
                            foreach (var personId in peopleIds)
                            {
                                var person = (await context.PersonDAORepository.GetAsync(personId, new DataQuery())).Data.FirstOrDefault();
                                if(person != null)
                                {
                                    attributes.TryAdd(attribute.DestinationAttribute, person.DirectoryServiceDn);
                                }
                            }
                        }
                        else
                        {
                            // Other system codes are read as strings; an empty string counts as no
                            // value and leaves the destination unset.
                            var systemAttributeValue = issue.GetSystemAttributeStringValue(attrDefinition.SystemAttributeCode.Value);
                            if (systemAttributeValue != "")
                            {
                                attributes.TryAdd(attribute.DestinationAttribute, systemAttributeValue);
                            }
                        }
                    }
                }
            }

            var lastNameAttribute = issue.AttributeValues?.Where(x => x.AttributeId == _params.LastNameAttributeId).FirstOrDefault();

            if (lastNameAttribute == null)
            {
                throw new Exception($"[AddUserToDomainAction] Attribute last name is NULL!");
            }

            var userNameAttribute = issue.AttributeValues?.Where(x => x.AttributeId == _params.UserNameAttributeId).FirstOrDefault();

            if (userNameAttribute == null)
            {
                throw new Exception($"[AddUserToDomainAction] Attribute user name is NULL!");
            }

            // The principal name, e-mail, department and location are optional; if the issue lacks
            // them they are passed on as null.
            var userPrincipalName = issue.AttributeValues?.Where(x => x.AttributeId == _params.UserPrincipalNameAttributeId).FirstOrDefault();

            var email = issue.AttributeValues?.Where(x => x.AttributeId == _params.EmailAttributeId).FirstOrDefault();

            var department = issue.AttributeValues?.Where(x => x.AttributeId == _params.DepartmentAttributeId).FirstOrDefault();

            var location = issue.AttributeValues?.Where(x => x.AttributeId == _params.LocationAttributeId).FirstOrDefault();

            string givenName = firstNameAttribute.StringValue;
            string surname = lastNameAttribute.StringValue;
            // Default display name, e.g. "Ann" and "Lee" give "Ann Lee".
            string displayName = $"{givenName} {surname}";
            if (!String.IsNullOrEmpty(_params.DisplayName))
            {
                // The template is replaced literally. For example "${LastName}, ${FirstName}"
                // gives "Lee, Ann", and any other text is kept as written.
                displayName = _params.DisplayName.Replace("${FirstName}", givenName).Replace("${LastName}", surname);
            }
            string login = userNameAttribute.StringValue;
            string? upn = userPrincipalName?.StringValue;
            // The suffix is appended whenever it is set. If the issue has no principal name
            // attribute, C# concatenation of null and the suffix yields just the suffix.
            if (!String.IsNullOrEmpty(_params.UserPrincipalNameSuffix))
            {
                upn += _params.UserPrincipalNameSuffix;
            }
            string? mail = email?.StringValue;
            string? dept = department?.StringValue;
            string? loc = location?.StringValue;

            // The new user's password is stored encrypted in the parameters and decrypted only
            // here. The domain account's password is passed on still encrypted.
            string password = SecretCryptography.Decrypt(_params.Password);

            DirectoryServiceAccountManagement directoryServiceAccountManagement = new DirectoryServiceAccountManagement
                (
                    domain.Name,
                    domain.Username,
                    domain.EncryptedPassword
                );

            // Any failure in creating the account or storing the person is rethrown with the
            // action tag and the full ToString text of the original exception in the message.
            try
            {
                DomainUser user = new DomainUser()
                {
                    GivenName = givenName,
                    SurName = surname,
                    DisplayName = displayName,
                    Login = login,
                    UserPrincipalName = upn,
                    Container = _params.Dn,
                    Password = password,
                    Department = dept,
                    Location = loc,
                    Email = mail
                };
                logger.LogDebug($"[AddUserToDomainAction] Attempt to add {login} to {_params.Dn}.");

                // The mapped attributes travel alongside the user. The returned principal supplies
                // the distinguished name and GUID that are stored below.
                UserPrincipalEx userPrincipal = directoryServiceAccountManagement.AddUserToDomain(user, attributes);

                logger.LogDebug($"[AddUserToDomainAction] Added {login} to {_params.Dn}.");

                // Database records are written only after the directory account exists. A failure
                // from here on leaves the account created in the directory.
                await AddNewPerson(domain, userPrincipal);
            }
            catch (Exception ex)
            {
                throw new Exception($"[AddUserToDomainAction] {ex.ToString()}");
            }
        }

        private async Task AddNewPerson(DomainController domain, UserPrincipal user)
        {
            // The person is built from the values the directory returned, not from the issue, and
            // its language is always set to EN_US.
            Person person = new Person();
            person.FirstName = user.GivenName;
            person.LastName = user.Surname;
            person.DisplayName = user.DisplayName;
            person.Language = LanguageCode.EN_US;
            person.DirectoryServiceDn = user.DistinguishedName;
            person.DirectoryServiceObjectId = user.Guid.ToString() ?? "";
            person.DomainControllerId = domain.Id;

            var personRepoSrv = new PersonRepositoryService(context, person);
            await personRepoSrv.AddAsync();
            // The person is committed before the configuration item and relation that reference
            // its Id are built.
            await context.CommitAsync();

            var systemCiTypes = await context.AssetCITypesRepository.GetBySystemTypeCodeAsync(SystemAssetCITypeCode.Person);
            // First() throws if no configuration item type with the Person system code exists.
            var systemCiType = systemCiTypes.Data.First();

            ConfigurationItem ciPerson = new ConfigurationItem();
            ciPerson.PersonId = person.Id;
            ciPerson.CITypeId = systemCiType.Id;
            // The configuration item mirrors the person's name and directory identity and points
            // at the same domain controller.
            ciPerson.Name = person.FullName;
            ciPerson.DirectoryServiceDn = person.DirectoryServiceDn;
            ciPerson.DirectoryServiceObjectId = person.DirectoryServiceObjectId;
            ciPerson.DomainControllerId = domain.Id;

            var ciRepoSrv = new ConfigurationItemRepositoryService(context, ciPerson);
            await ciRepoSrv.AddAsync();

            await context.CommitAsync();

            // The relation uses the NewPerson context, linking the issue that triggered the action
            // to the person it created.
            var contexts = await context.IssueRelationContextRepository.GetBySystemCodeAsync(IssuePersonRelationContextCode.NewPerson);
            var relationContext = contexts.Data.FirstOrDefault();

            IssueRelation relation = new IssueRelation();
            relation.IssueId = issueId;
            relation.PersonId = person.Id;
            relation.IssueRelationContextId = relationContext.Id;
            // The creation time is recorded in UTC.
            relation.CreatedDate = DateTime.UtcNow;

            await this.context.IssueRelationRepository.AddAsync(relation);
            await this.context.CommitAsync();
        }
    }
}
