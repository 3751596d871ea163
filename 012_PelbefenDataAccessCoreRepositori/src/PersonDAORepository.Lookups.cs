/*
 * Person lookups run against the EF context, mostly on _context.Person. Each method first builds a
 * filtered IQueryable<PersonEF>, usually limited to persons with no RemovedDate, plus a key such
 * as a system code, directory object, login, Jira id or e-mail. The query is then either handed
 * with a DataQuery to the base GetAllAsync, which returns a DataAccessResult<Person>, or projected
 * straight to ids or protocol DTOs. Several id lookups turn the Guid.Empty that
 * FirstOrDefaultAsync gives on no match into null.
 */
#region | Imports |

using Kendo.Mvc.UI;
using LinqKit;
using Pelbefen.Domain.Entities.Users;
using Kendo.Mvc.Extensions;

using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Common;
using Microsoft.EntityFrameworkCore;
using Pelbefen.Domain.Entities.Roles;
using Pelbefen.Shared;
using Pelbefen.Domain.Entities.CMDB;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.CMDB.Person.Queries;
using System.ComponentModel;
using System.Linq.Expressions;
using Pelbefen.Web.DTO.CMDB.Protocol;
using System.Linq.Dynamic.Core;

#endregion

namespace Pelbefen.DataAccess.Core.Repositories
{
    /// <summary>
    ///  Implements the repository pattern for the person class.
    /// </summary>
    public partial class PersonDAORepository : CRUDDAORepository<Domain.Entities.Users.Person, DataAccess.Entities.Models.PersonEF>
    {
        #region | Methods |

        /// <summary>
        /// Returns non-removed persons who hold the given permission in one of two ways: through a
        /// role on one of their identities, or through the default role of a user group they belong
        /// to. When dataQuery.MembersUserGroupId is set, only members of that group are kept.
        /// </summary>
        public Task<DataAccessResult<Person>> GetAllWithPermissionCode(PermissionCode permissionCode, GetPersonsListQuery dataQuery)
        {
            // The enum is cast to int so the comparison with Permission.Code is made against an
            // int value inside the expression tree.
            var _permissionCode = (int)permissionCode;

            // The query is typed as IQueryable<PersonEF> so that each optional Where can be
            // reassigned to the same variable.
            var predicate = _context.Person as IQueryable<PersonEF>;

            if (dataQuery.MembersUserGroupId != null)
            {
                predicate = predicate.Where(x => x.UserGroupMember.Any(x => x.UserGroupId == dataQuery.MembersUserGroupId.Value));
            }

            // The two permission paths are ORed, so holding the permission through either one is
            // enough. The group path also requires DefaultRoleId to be set.
            predicate = predicate
                .Where(p => !p.RemovedDate.HasValue)
                .Where(p => p.UserIdentity.Any(identity => identity.UserIdentityRole
                                                                .Any(identityRole => identityRole.Role.RolePermissions
                                                                                                .Any(rolePermission => rolePermission.Permission.Code == _permissionCode)))
                            || p.UserGroupMember.Any(y => y.UserGroup.DefaultRoleId != null && y.UserGroup.DefaultRole.RolePermissions
                                                                                                                       .Any(x => x.Permission.Code == _permissionCode)));

            return GetAllAsync(predicate, dataQuery);
        }

        /// <summary>
        /// Observer persons of an issue, in the order their relations were created. RemovedDate is
        /// not checked here, and the result is not tracked by the context.
        /// </summary>
        public async Task<DataAccessResult<Person>> GetAllObserversOfIssueAsNoTracking(Guid issueId)
        {

            // Relations without a PersonId are dropped before Select(x => x.Person), so the
            // projection yields no null persons.
            var predicate = _context.IssueRelation
                .Where(x => x.IssueId == issueId
                            && x.PersonId != null
                            && x.IssueRelationContext.SystemCode == Shared.IssuePersonRelationContextCode.Observer)
                .OrderBy(x => x.CreatedDate)
                .Select(x => x.Person)
                .AsNoTracking();

            return await GetAllAsync(predicate, new DataQuery());
        }

        /// <summary>
        /// Matches on SystemCode only, with no RemovedDate filter.
        /// </summary>
        public Task<DataAccessResult<Person>> GetBySystemCodeAsync(Guid systemCode, DataQuery dataQuery)
        {
            IQueryable<PersonEF> predicate = _context.Person.Where(c => c.SystemCode == systemCode);
            return GetAllAsync(predicate, dataQuery);
        }

        public async Task<Guid?> GetPersonIdBySystemCodeAsync(Guid systemCode)
        {
            Guid id = await _context.Person.Where(c => c.SystemCode == systemCode)
                                           .Select(x => x.Id)
                                           .FirstOrDefaultAsync();

            // A Guid column gives Guid.Empty when FirstOrDefaultAsync finds no row, so the result
            // is turned into null. For example, an unknown code returns null, not 00000000-…
            return id == Guid.Empty ? null : id;
        }

        /// <summary>
        /// This overload takes a DataQuery; the one below it uses a default DataQuery.
        /// </summary>
        public Task<DataAccessResult<Person>> GetByDomainObjectIdAsync(string domainUserId, DataQuery dataQuery)
        {
            IQueryable<PersonEF> predicate = _context.Person.Where(c => !c.RemovedDate.HasValue && c.DirectoryServiceObjectId == domainUserId);
            return GetAllAsync(predicate, dataQuery);
        }

        public Task<DataAccessResult<Person>> GetByDomainObjectIdAsync(string domainUserId)
        {
            IQueryable<PersonEF> predicate = _context.Person.Where(c => !c.RemovedDate.HasValue && c.DirectoryServiceObjectId == domainUserId);
            return GetAllAsync(predicate, new DataQuery());
        }

        public async Task<Guid?> GetPersonIdByDomainObjectId(string domainUserId)
        {
            var personId = await _context.Person.Where(c => !c.RemovedDate.HasValue && c.DirectoryServiceObjectId == domainUserId)
                                            .Select(x => x.Id)
                                            .FirstOrDefaultAsync();

            return personId == Guid.Empty ? null : personId;
        }


        /// <summary>
        /// A DN is only matched within the given domain controller, so the same DN under another
        /// controller is not returned.
        /// </summary>
        public Task<DataAccessResult<Person>> GetByDomainDn(Guid domainControllerId, string dn)
        {
            IQueryable<PersonEF> predicate = _context.Person.Where(c => !c.RemovedDate.HasValue && c.DomainControllerId == domainControllerId && c.DirectoryServiceDn == dn);
            return GetAllAsync(predicate, new DataQuery());
        }


        /// <summary>
        /// Concatenating with "" keeps ToUpper from running on a null value, and upper-casing both
        /// sides makes the match case-insensitive. For example, stored "ab12" matches the argument
        /// "AB12".
        /// </summary>
        public async Task<Person> GetPersonByExternalKey(string externalKey)
        {
            var predicate = _context.Person.Where(x => !x.RemovedDate.HasValue && (x.ExternalKey + "").ToUpper() == (externalKey + "").ToUpper());
            // Takes the first person from the result list, or null when it is empty.
            return (await GetAllAsync(predicate, new DataQuery())).Data.FirstOrDefault();
        }

        public async Task<Person> GetPersonByUserLogin(string userLogin)
        {
            var predicate = _context.Person.Where(x => !x.RemovedDate.HasValue && x.UserLogins == userLogin);
            return (await GetAllAsync(predicate, new DataQuery())).Data.FirstOrDefault();
        }

        /// <summary>
        /// Same lookup as GetPersonByUserLogin, but AttributeValues are eagerly loaded along with
        /// the person.
        /// </summary>
        public async Task<Person> GetPersonWithAttributeValuesByUserLogin(string userLogin)
        {
            var predicate = _context.Person.Include(x => x.AttributeValues)
                                           .Where(x => !x.RemovedDate.HasValue && x.UserLogins == userLogin);
            return (await GetAllAsync(predicate, new DataQuery())).Data.FirstOrDefault();
        }

        public async Task<Person> GetJiraPerson(string jiraUserId)
        {
            var predicate = _context.Person.Where(x => !x.RemovedDate.HasValue && x.JiraUserId == jiraUserId);
            return (await GetAllAsync(predicate, new DataQuery())).Data.FirstOrDefault();
        }

        /// <summary>
        /// Returns null both when no live person has this id and when that person has no
        /// JiraUserId.
        /// </summary>
        public async Task<string> GetJiraUserId(Guid id)
        {
            var predicate = _context.Person.Where(x => !x.RemovedDate.HasValue && x.Id == id);
            return (await GetAllAsync(predicate, new DataQuery())).Data.FirstOrDefault()?.JiraUserId;
        }

        /// <summary>
        /// Unlike the other id lookups, this one does not convert a missing match to null.
        /// Guid.Empty comes back when no person matches.
        /// </summary>
        public async Task<Guid?> GetPersonIdByJiraUserId(string jiraUserId)
        {
            var personId = await _context.Person.AsNoTracking()
                                                .Where(x => !x.RemovedDate.HasValue && x.JiraUserId == jiraUserId)
                                                .Select(x => x.Id)
                                                .FirstOrDefaultAsync();

            return personId;
        }

        /// <summary>
        /// A person matches when the DN is equal and the controller matches either by id or by its
        /// address. Either value can therefore identify the controller.
        /// </summary>
        public async Task<Guid?> GetPersonIdByDomain(Guid domainControllerId, string domainControllerAddressOrName, string dn)
        {
            var personId = await _context.Person.Where(x => !x.RemovedDate.HasValue
                                                           && (x.DomainControllerId == domainControllerId || x.DomainController.DomainControllerAddress == domainControllerAddressOrName)
                                                           && x.DirectoryServiceDn == dn)
                                                .Select(x => x.Id)
                                                .FirstOrDefaultAsync();

            return personId == Guid.Empty ? null : personId;
        }

        public Task<DataAccessResult<Person>> GetAllByMail(string email)
        {
            // The argument is lowercased once, and the stored address is lowercased in the query,
            // so the comparison is case-insensitive. A null email stays null.
            email = email?.ToLower();
            return GetAllAsync(_context.Person.Where(x => !x.RemovedDate.HasValue && x.ContactRelation.Any(c => c.Contact.EmailAddress.ToLower() == email))
                                              .AsNoTracking(),
                               new DataQuery());
        }

        public async Task<Domain.Entities.Users.Person> GetFirstByMail(string email)
        {
            email = email?.ToLower();
            var person = await _context.Person.Where(x => !x.RemovedDate.HasValue && x.ContactRelation.Any(c => c.Contact.EmailAddress.ToLower() == email))
                                              .AsNoTracking()
                                              .FirstOrDefaultAsync();

            // The entity is mapped to the domain Person only when one was found; otherwise null is
            // returned.
            return person != null ? mapper.Map<Person>(person) : null;
        }

        /// <summary>
        /// Groups e-mail addresses by the language of the person who owns each address. Addresses
        /// with no matching person, or whose person has no Language, fall under defaultLanguage.
        /// For example, with a→L1 and b unmatched under default L2, the result is {L1:[a], L2:[b]}.
        /// </summary>
        public Dictionary<LanguageCode, List<string>> GetLanguageForMails(List<string> emails, LanguageCode defaultLanguage)
        {
            // Lowercasing here lets the query compare against the lowercased stored address. A
            // null list or a null element throws.
            emails = emails.Select(x => x.ToLower()).ToList();

            // Runs one synchronous database query per address, and does not filter out removed
            // persons.
            return emails.Select(x => new
            {
                mail = x,
                languageCode = _context.Person
                                .Where(pp => pp.ContactRelation
                                                .Any(y => y.Contact.EmailAddress.ToLower() == x))
                                .Select(z => (LanguageCode?)z.Language)
                                .FirstOrDefault() ?? defaultLanguage
            }).GroupBy(x => x.languageCode).ToDictionary(x => x.Key, x => x.Select(a => a.mail).ToList());
        }

        /// <summary>
        /// Both names must match exactly; a null dataQuery is replaced with a default one.
        /// </summary>
        public Task<DataAccessResult<Person>> GetAllByName(string firstName, string lastName, DataQuery dataQuery = null)
        {
            return GetAllAsync(_context.Person.Where(x => !x.RemovedDate.HasValue && x.FirstName == firstName && x.LastName == lastName),
                               dataQuery ?? new DataQuery());
        }

        /// <summary>
        /// Returns only ids, without mapping, for every live person linked to the contact.
        /// </summary>
        public Task<List<Guid>> GetAllPersonIdsByContact(Guid contactId)
        {
            return _context.Person.Where(x => !x.RemovedDate.HasValue && x.ContactRelation.Any(c => c.Contact.Id == contactId))
                                  .Select(x => x.Id)
                                  .ToListAsync();
        }

        /// <summary>
        /// Returns at most top live persons. ApplyWith receives the dataQuery, which may still be
        /// null at that point.
        /// </summary>
        public Task<Pelbefen.DataAccess.Core.Helpers.DataAccessResult<Pelbefen.Domain.Entities.Users.Person>> GetAllTop(int top, DataQuery dataQuery = null)
        {

            var predicates = GetEntityRepository().AsQueryable();

            predicates = predicates.Where(x => !x.RemovedDate.HasValue);

            predicates = ApplyWith(predicates, dataQuery);

            // Take(top) has no explicit ordering, so which rows are taken is left to the database.
            return GetAllAsync(predicates.Take(top), dataQuery ?? new DataQuery());
        }

        #endregion
            /// <summary>
        /// Protocol rows of the given persons, by name (the first top ones when top is given); their
        /// contacts, assets and access permissions are filled by the protocol builder.
        /// </summary>
        public async Task<List<PersonProtocolDto>> GetPersonProtocolList(List<Guid> personIds, int? top = default)
        {
            // A null or empty id list returns an empty list without querying.
            if (personIds == null || personIds.Count == 0)
            {
                return new List<PersonProtocolDto>();
            }

            // When a person has several contact or organization links, each DTO field takes the
            // first one FirstOrDefault returns, with no explicit order. The organization fields
            // can therefore come from different OrganizationPerson rows.
            var query = _context.Person.AsNoTracking()
                .Where(x => personIds.Contains(x.Id))
                .OrderBy(x => x.LastName).ThenBy(x => x.FirstName)
                .Select(x => new PersonProtocolDto
                {
                    Id = x.Id,
                    FirstName = x.FirstName,
                    LastName = x.LastName,
                    FullName = x.FullName,
                    UserLogins = x.UserLogins,
                    EmailAddress = x.ContactRelation.Select(c => c.Contact.EmailAddress).FirstOrDefault(),
                    OrganizationalStructureName = x.OrganizationPerson.Select(o => o.OrganizationalStructure.Name).FirstOrDefault(),
                    OrganizationalStructureFullPathName = x.OrganizationPerson.Select(o => o.OrganizationalStructure.FullPathName).FirstOrDefault(),
                    LocationStructureName = x.OrganizationPerson.Select(o => o.LocationStructure.Name).FirstOrDefault(),
                    LocationStructureFullPathName = x.OrganizationPerson.Select(o => o.LocationStructure.FullPathName).FirstOrDefault(),
                    Department = x.OrganizationPerson.Select(o => o.Department).FirstOrDefault(),
                    JobTitle = x.OrganizationPerson.Select(o => o.JobTitle).FirstOrDefault(),
                });

            // The limit is applied after sorting by last name and then first name. For example,
            // with top 2 over Smith, Adams and Brown, the result is Adams and Brown.
            return await (top.HasValue ? query.Take(top.Value) : query).ToListAsync();
        }
}
}
