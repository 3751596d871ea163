/*
 * Reads and updates contact records through Entity Framework Core, turning ContactEF queries into
 * Contact results with the inherited CRUD base. Many readers start from the Contact set and narrow
 * it in layers: a soft-delete check on RemovedDate, optional access-level specifications, and
 * relation filters over ContactRelation. The query and its DataQuery then go to the inherited
 * GetAllAsync or GetAsync. ApplyWith takes the attribute include request out of DataQuery.With
 * before that hand-off. Grid filters and sorts for composite columns come from providers
 * registered on a DataFilterBuilder before it is applied to the request.
 */
using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Specifications.ConfigurationItems;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Core.Contact;
using Pelbefen.Web.DTO.Core.Contact.Queries;
using System.Linq.Expressions;
using System.Text.RegularExpressions;

namespace Pelbefen.DataAccess.Core.Repositories;

/// <summary>
/// Repository for contacts. Every public reader here hides rows with a RemovedDate, except where a
/// method builds its query without that condition.
/// </summary>
public class ContactDAORepository : CRUDDAORepository<Contact, ContactEF>
{
    /// <summary>
    /// Grid member name that both the filter provider and the sort provider match to treat the five
    /// address fields as a single column.
    /// </summary>
    private readonly string ADDRESS = "Address";
    /// <summary>
    /// Grid member name that both providers match to treat the mobile and stationary phone fields
    /// as a single column.
    /// </summary>
    private readonly string PHONENUMBERS = "PhoneNumbers";

    public ContactDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override DbSet<ContactEF> GetEntityRepository()
    {
        // The root set that the query methods here start from.
        return _context.Contact;
    }

    /// <summary>
    /// Main list query. Rows that are removed or Disabled are dropped first. Then the optional
    /// access-level, organization, e-mail and phone filters are applied, and the grid filter and
    /// sort handlers are registered. Finally the query goes to the base GetAllAsync overload that
    /// takes an IQueryable.
    /// </summary>
    public async Task<DataAccessResult<Contact>> GetAllAsync(
        DataQuery dataQuery,
        List<ContactDataAccessLevel>? accessLevelParams = null)
    {
        // Attribute definitions used by forms, loaded in full so the filter builder can map grid
        // columns to attribute values.
        var attributes = await _context.FormAttribute
            .Select(c => c.Attribute)
            .ToListAsync();
        IQueryable<ContactEF> query = GetEntityRepository();

        query = query.Where(x => !x.RemovedDate.HasValue);
        query = query.Where(x => !x.Disabled);

        // Must run before the base call, because ApplyWith takes the attribute include entry out
        // of dataQuery.With.
        query = ApplyWith(query, dataQuery);

        if (accessLevelParams != null)
        {
            var accessLevelFilters = new ContactAccessibleSpecification(accessLevelParams);
            query = query.Where(accessLevelFilters.ToExpression());
        }

        // The as-cast yields null for any other DataQuery type, and the null-conditional check
        // below then skips the organization filter.
        var contactQuery = dataQuery as GetContactListQuery;

        if (contactQuery?.OrganizationIds != null && contactQuery.OrganizationIds.Any())
        {
            // A contact matches if it is tied to a listed organization directly, or through a
            // related person who belongs to one. A null OrganizationId becomes Guid.Empty, so it
            // matches only when the list itself contains Guid.Empty.
            query = query.Where(x => x.ContactRelation.Any(y => contactQuery.OrganizationIds.Contains(y.OrganizationId ?? Guid.Empty) || y.Person.OrganizationPerson.Any(op => contactQuery.OrganizationIds.Contains(op.OrganizationId ?? Guid.Empty))));
        }

        if (dataQuery is GetContactListQuery { ExcludeEmptyMails: true })
        {
            query = query.Where(x => !string.IsNullOrWhiteSpace(x.EmailAddress));
        }

        // The pattern requires a non-null, non-empty PhoneNumber, so a blank search adds no
        // condition.
        if (dataQuery is GetContactListQuery { PhoneNumber: not null and not "" } contactQueryForListPhoneNumbers)
        {
            // Both sides are upper-cased, so the match is a case-insensitive substring match on
            // either phone field. For example, "600" matches a mobile number of "+48 600 100 200".
            var phoneNumber = contactQueryForListPhoneNumbers.PhoneNumber.ToUpper();
            query = query.Where(x => x.MobilePhone.ToUpper().Contains(phoneNumber) || x.StationaryPhone.ToUpper().Contains(phoneNumber));
        }

        // The grid's attribute columns read the value of the row's attribute entry:
        // "Values.{attribute name}.Value".
        var filterBuilder = new DataFilterBuilder<ContactEF>()
            .AddAttributesFilterAndSortHandlers(attributes.Select(x => new AttributeDefinitionEF { Id = x.Id, Name = x.Name + ".Value" }), null);

        // Both providers are registered before BuildAndApply receives the request.
        ApplyDataSourceRequestFilter(filterBuilder);
        ApplyDataSourceRequestSort(filterBuilder);

        filterBuilder.BuildAndApply(dataQuery.DataSourceRequest);

        // Calls the base overload explicitly. A plain GetAllAsync(query, dataQuery) here would
        // also resolve to it, since this class's GetAllAsync takes a DataQuery first.
        return await base.GetAllAsync(query, dataQuery);
    }

    /// <summary>
    /// Returns every contact related to the person. There is no RemovedDate or access-level filter,
    /// and a fresh DataQuery carries no With entries or grid request.
    /// </summary>
    public Task<DataAccessResult<Contact>> GetAllForPersonAsync(Guid personId)
    {
        return GetAllAsync(_context.Contact
            .Where(x => x.ContactRelation.Any(y => y.PersonId == personId)),
            new DataQuery());
    }

    /// <summary>
    /// Lightweight list query that returns only Id and Name. It uses its own filtering, sorting and
    /// paging instead of the base GetAllAsync.
    /// </summary>
    public async Task<DataAccessResult<ContactListInlineDto>>

        GetAllForListAsync(DataQuery dataQuery, List<ContactDataAccessLevel>? accesslevels)
    {
        IQueryable<ContactEF> query = GetEntityRepository();
        // The LinqKit predicate starts as "not removed", and each optional condition is added with
        // And, so all of them must hold.
        var queryFilters = PredicateBuilder.New<ContactEF>(p=>p.RemovedDate ==null);

        if (accesslevels != null)
        {
            var accesslevelFilters = new ContactAccessibleSpecification(accesslevels);
            queryFilters = queryFilters.And(accesslevelFilters.ToExpression());
        }

        // A direct cast, so passing any other DataQuery type throws InvalidCastException.
        var _dataQuery = (GetContactForListDataQuery)dataQuery;
        // && binds tighter than ||. A relation therefore matches if it has a listed
        // OrganizationId, or if its person belongs to a listed organization.
        if (_dataQuery.OrganizationIds?.Any() == true)
            queryFilters = queryFilters
                .And(x => x.ContactRelation.Any(r => r.OrganizationId != null && _dataQuery.OrganizationIds.Contains(r.OrganizationId.Value) ||
                                                     r.Person.OrganizationPerson.Any(op => op.OrganizationId != null && _dataQuery.OrganizationIds.Contains(op.OrganizationId.Value))));

        if (_dataQuery.ContactIds?.Any() == true)
            queryFilters = queryFilters
                .And(x => _dataQuery.ContactIds.Contains(x.Id));

        query = query.Where(queryFilters);

        var filterBuilder = new DataFilterBuilder<ContactEF>();
        filterBuilder.BuildAndApply(dataQuery.DataSourceRequest);

        // Includes, filters and sorts are applied to query itself. The count below therefore
        // reflects the same filters without paging.
        query = query.ApplyIncludes(dataQuery.With)
            .ApplyFilter(dataQuery.DataSourceRequest?.Filters)
            .ApplySorts(dataQuery.DataSourceRequest?.Sorts);

        IQueryable<ContactEF> data = query;

        // Paging applies only when a grid request exists. Without one, every matching row is
        // returned.
        if (dataQuery.DataSourceRequest is not null)
            data = data
                .ApplyPages(dataQuery.DataSourceRequest.Page, dataQuery.DataSourceRequest.PageSize);

        // Projecting in the query means only Id and Name are read from the database.
        var queryResult = await data
            .Select(x => new ContactListInlineDto
            {
                Id = x.Id,
                Name = x.Name
            }).ToListAsync();

        var _result = new DataAccessResult<ContactListInlineDto>(queryResult);
        // Counted from query rather than data, so TotalCount covers all matching rows and not just
        // the current page.
        _result.SetTotalCount(await query.CountAsync());

        return _result;
    }

    public Task<DataAccessResult<Contact>> GetAllForPersonAsNoTrackingAsync(Guid personId)
    {
        // Starts from the relations so the results follow the relations' CreatedDate order. Each
        // relation to the person yields its Contact row.
        var dbq = _context.ContactRelation
            .Where(x => x.PersonId == personId)
            .OrderBy(x=>x.CreatedDate)
            .Select(x => x.Contact)
            .AsNoTracking();

        // AsNoTracking means the loaded entities are not tracked by the context, so changes to
        // them are not saved by SaveChanges.
        return GetAllAsync(dbq, new DataQuery());
    }

    public Task<DataAccessResult<Contact>> GetAllForPersonsAsyncAsNoTracking()
    {
        // Contacts that are not removed, have an e-mail address and are tied to at least one
        // person. Their relations are loaded in the same query.
        return GetAllAsync(_context.Contact
            .Where(x => !x.RemovedDate.HasValue
                        && x.EmailAddress != null
                        && x.ContactRelation.Any(y=>y.PersonId.HasValue)
            )
            .Include(x => x.ContactRelation)
            .AsNoTracking(), new DataQuery());
    }

    /// <summary>
    /// Person-scoped list that applies the RemovedDate filter, attribute includes and optional
    /// access levels before the relation filter.
    /// </summary>
    public Task<DataAccessResult<Contact>> GetAllForPersonAsync(
        Guid personId,
        DataQuery dataQuery,
        List<ContactDataAccessLevel>? accessLevels = null)
    {
        IQueryable<ContactEF> query = GetEntityRepository();
        query = query.Where(x => !x.RemovedDate.HasValue);
        query = ApplyWith(query, dataQuery);
        if (accessLevels != null)
        {
            var categoryPortalSpecification = new ContactAccessibleSpecification(accessLevels);
            query = query.Where(categoryPortalSpecification.ToExpression());
        }

        return GetAllAsync(query.Where(x => x.ContactRelation.Any(y => y.PersonId == personId)), dataQuery);
    }

    /// <summary>
    /// Contacts related to this person and to no other person. Relations with a null PersonId, such
    /// as organization-only links, do not exclude a contact.
    /// </summary>
    public Task<DataAccessResult<Contact>> GetAllIndividualForPersonAsync(Guid personId, DataQuery dataQuery)
    {
        IQueryable<ContactEF> query = GetEntityRepository();
        query = query.Where(x => !x.RemovedDate.HasValue);
        query = ApplyWith(query, dataQuery);

        return GetAllAsync(query.Where(x => x.ContactRelation.Any(y => y.PersonId == personId) && !x.ContactRelation.Any(y => y.PersonId != null && y.PersonId != personId)), dataQuery);
    }

    /// <summary>
    /// Organization-scoped list. It matches direct organization relations and relations through a
    /// related person's organization memberships, then registers the same grid providers as the
    /// main list.
    /// </summary>
    public async Task<DataAccessResult<Contact>> GetAllForOrganizations(
        List<Guid> organizationIds,
        DataQuery dataQuery,
        List<ContactDataAccessLevel>? accessLevels)
    {
        var query = _context.Contact
            .Where(x => x.ContactRelation.Any(y => y.OrganizationId != null && organizationIds.Contains(y.OrganizationId.Value) || y.Person.OrganizationPerson.Any(op => op.OrganizationId != null && organizationIds.Contains(op.OrganizationId.Value))));

        if (accessLevels != null)
        {
            var accessLevelFilters = new ContactAccessibleSpecification(accessLevels);
            query = query.Where(accessLevelFilters.ToExpression());
        }

        var attributes = await _context.FormAttribute
            .Select(c => c.Attribute)
            .ToListAsync();

        query = ApplyWith(query, dataQuery);

        var filterBuilder = new DataFilterBuilder<ContactEF>()
            .AddAttributesFilterAndSortHandlers(attributes, null);

        ApplyDataSourceRequestFilter(filterBuilder);
        ApplyDataSourceRequestSort(filterBuilder);

        filterBuilder.BuildAndApply(dataQuery.DataSourceRequest);

        // Resolves to the base GetAllAsync(IQueryable, DataQuery), since the first argument is a
        // query.
        return await GetAllAsync(query, dataQuery);
    }

    /// <summary>
    /// Only direct relations to the organization count; links through a related person's
    /// memberships are ignored. No RemovedDate filter is applied.
    /// </summary>
    public Task<DataAccessResult<Contact>> GetAllForOrganizationDirectlyRelated(Guid organizationId, DataQuery dataQuery)
    {
        return GetAllAsync(_context.Contact
            .Where(x => x.ContactRelation.Any(y => y.OrganizationId == organizationId)), dataQuery);
    }

    public Task<DataAccessResult<Contact>> GetAllForOrganizationDirectlyRelated(
        Guid organizationId,
        DataQuery dataQuery,
        List<ContactDataAccessLevel>? accessLevels)
    {
        var query = _context.Contact
            .Where(x => x.ContactRelation.Any(y => y.OrganizationId == organizationId));

        if (accessLevels != null)
        {
            var accessLevelFilters = new ContactAccessibleSpecification(accessLevels);
            query = query.Where(accessLevelFilters.ToExpression());
        }

        return GetAllAsync(query, dataQuery);
    }

    /// <summary>
    /// Contacts that are not removed and have an issue relation to the given issue, optionally
    /// narrowed by access levels.
    /// </summary>
    public Task<DataAccessResult<Contact>> GetAllAssociatedWithIssue(
        Guid issueId,
        DataQuery dataQuery,
        List<ContactDataAccessLevel>? accessLevels)
    {
        var query = _context.Contact
            .Where(x => !x.RemovedDate.HasValue
                        && x.IssueRelation.Any(y => y.IssueId == issueId));

        if (accessLevels != null)
        {
            var accessLevelFilters = new ContactAccessibleSpecification(accessLevels);
            query = query.Where(accessLevelFilters.ToExpression());
        }

        return GetAllAsync(query, dataQuery);
    }

    /// <summary>
    /// Not-removed contacts with no relation carrying a PersonId. Contacts with no relations at all
    /// are included.
    /// </summary>
    public Task<DataAccessResult<Contact>> GetAllNotAssignedToAnyPerson(
        DataQuery dataQuery,
        List<ContactDataAccessLevel>? accessLevels)
    {
        var query = _context.Contact
            .Where(x => !x.RemovedDate.HasValue &&
                        !x.ContactRelation.Any(y => y.PersonId != null));

        if (accessLevels != null)
        {
            var accessLevelFilters = new ContactAccessibleSpecification(accessLevels);
            query = query.Where(accessLevelFilters.ToExpression());
        }

        return GetAllAsync(query, dataQuery);
    }

    /// <summary>
    /// Not-removed contacts with no relation carrying an OrganizationId. Contacts with no relations
    /// at all are included.
    /// </summary>
    public Task<DataAccessResult<Contact>> GetAllNotAssignedToAnyOrganization(
        DataQuery dataQuery,
        List<ContactDataAccessLevel>? accessLevels)
    {
        var query = _context.Contact
            .Where(x => !x.RemovedDate.HasValue &&
                        !x.ContactRelation.Any(y => y.OrganizationId != null));

        if (accessLevels != null)
        {
            var accessLevelFilters = new ContactAccessibleSpecification(accessLevels);
            query = query.Where(accessLevelFilters.ToExpression());
        }

        return GetAllAsync(query, dataQuery);
    }

    /// <summary>
    /// Matches the directory-service object id exactly among not-removed contacts. The result is a
    /// list, so more than one row can match.
    /// </summary>
    public Task<DataAccessResult<Contact>> GetByDomainObjectIdAsync(string domainContactId, DataQuery dataQuery)
    {
        return GetAllAsync(_context.Contact
            .Where(c => !c.RemovedDate.HasValue && c.DirectoryServiceObjectId == domainContactId), dataQuery);
    }

    /// <summary>
    /// Loads one contact by id. The query does not filter on RemovedDate, and only the includes
    /// chosen by ApplyWith are added.
    /// </summary>
    public override async Task<DataAccessResult<Contact>> GetAsync(Guid id, DataQuery dataQuery)
    {
        await _context.FormAttribute
            .Select(c => c.Attribute)
            .ToListAsync();

        IQueryable<ContactEF> query = GetEntityRepository();

        query = ApplyWith(query, dataQuery);

        // Passes the prepared query to the base overload, which takes the query and the id.
        return await base.GetAsync(query, id, dataQuery);
    }

    /// <summary>
    /// FirstOrDefaultAsync on a Guid projection yields Guid.Empty when no row matches, and that is
    /// turned into null below.
    /// </summary>
    public async Task<Guid?> GetContactIdByDomainObjectId(string domainContactId)
    {
        var result = await _context.Contact
            .Where(c => !c.RemovedDate.HasValue && c.DirectoryServiceObjectId == domainContactId)
            .Select(x => x.Id)
            .FirstOrDefaultAsync();

        return result == Guid.Empty ? null : result;
    }

    public async Task<Contact?> GetContactByExternalKey(string externalKey) 
    {
        // Appending "" turns a null key into an empty string on both sides. The upper-cased
        // comparison is case-insensitive, so a null or empty argument matches contacts whose key
        // is null or empty.
        var query = _context.Contact.Where(x =>!x.RemovedDate.HasValue
        && (x.ExternalKey + "").ToUpper() == (externalKey + "").ToUpper() );

        return (await GetAllAsync(query, new DataQuery())).Data.FirstOrDefault();
    }

    public async Task<Contact?> GetContactByPersonIdAndEmail(Guid personId, string email)
    {
        // Throws NullReferenceException for a null email. The upper-cased value is compared with
        // the database-side ToUpper of EmailAddress, which makes equality case-insensitive.
        var normalizedEmail = email.ToUpperInvariant();

        var query = _context.Contact.Where(x =>
            !x.RemovedDate.HasValue &&
            x.EmailAddress != null &&
            x.EmailAddress.ToUpper() == normalizedEmail &&
            x.ContactRelation.Any(r => r.PersonId == personId));

        // Loads all matches and returns the first, or null when none match.
        return (await GetAllAsync(query, new DataQuery())).Data.FirstOrDefault();
    }

    public async Task<Contact?> GetContactByPersonId(Guid personId)
    {
        // Returns the first not-removed contact related to the person, or null when there is none.
        var query = _context.Contact.Where(x =>
            !x.RemovedDate.HasValue &&
            x.ContactRelation.Any(r => r.PersonId == personId));

        return (await GetAllAsync(query, new DataQuery())).Data.FirstOrDefault();
    }

    public Task<DataAccessResult<Contact>> GetAllAssociatedWithDocument(
        Guid documentId, Guid relationContextCode, DataQuery dataQuery)
    {
        // The relation must point to the document and to a relation context whose SystemCode
        // equals relationContextCode. Both conditions must hold on the same relation row.
        return GetAllAsync(_context.Contact
            .Where(x => x.DocumentRelation.Any(y => y.DocumentId == documentId && y.DocumentRelationContext.SystemCode == relationContextCode)), dataQuery);
    }

    /// <summary>
    /// Translates the "AttributeValues.Attribute" entry of dataQuery.With into a typed include of
    /// attribute values and their definitions.
    /// </summary>
    private IQueryable<ContactEF> ApplyWith(
        IQueryable<ContactEF> query,
        DataQuery dataQuery)
    {
        // Remove both checks for the entry and consumes it, so the With list passed on afterwards
        // no longer contains it. A null With skips the include.
        if (dataQuery.With?.Remove("AttributeValues.Attribute") == true)
        {
            query = query.Include(c => c.AttributeValues)
                .ThenInclude(x => x.Definition);
        }

        return query;
    }

    /// <summary>
    /// Returns one address per organization relation with a non-empty contact e-mail. There is no
    /// Distinct and no RemovedDate filter.
    /// </summary>
    public async Task<List<string>> GetOrganizationContactEmails(Guid organizationId)
    {
        var query = _context.ContactRelation.Where(x => x.OrganizationId.HasValue && x.OrganizationId == organizationId
                                          && !string.IsNullOrEmpty(x.Contact.EmailAddress))
            .Select(x => x.Contact.EmailAddress);

        return await query.ToListAsync();
    }

    /// <summary>
    /// Same selection as the e-mail variant, but over non-empty mobile phone numbers.
    /// </summary>
    public async Task<List<string>> GetOrganizationContactMobilePhones(Guid organizationId)
    {
        var query = _context.ContactRelation.Where(x => x.OrganizationId.HasValue && x.OrganizationId == organizationId
                                          && !string.IsNullOrEmpty(x.Contact.MobilePhone))
            .Select(x => x.Contact.MobilePhone);

        return await query.ToListAsync();
    }

    /// <summary>
    /// Distinct runs in the database over non-blank cities. Removed contacts are included.
    /// </summary>
    public async Task<List<string>> GetDistinctAddressCities()
    {
        var query = GetEntityRepository().Where(x => !string.IsNullOrWhiteSpace(x.AddressCity))
            .Select(x => x.AddressCity);

        return await query.Distinct().ToListAsync();
    }

    public async Task<List<Guid>> GetContactIdsByPhoneNumber(string phoneNumber)
    {
        // Upper-cases the input and strips one leading prefix: "+48", "0048", "48" or " 48", plus
        // any whitespace after it. For example, "+48 600100200" becomes "600100200".
        var normalizedPhoneNumber = Regex.Replace(phoneNumber.ToUpper(), @"^(?:\+48|0048|48| 48)\s*", ""); ;
        // Rebuilds the stripped number with each prefix form, with and without a space, so stored
        // numbers in any of those spellings match exactly.
        var phoneNumbers = new List<string>() { normalizedPhoneNumber, "48" + normalizedPhoneNumber, " 48" + normalizedPhoneNumber, "+48" + normalizedPhoneNumber, "0048" + normalizedPhoneNumber, "48 " + normalizedPhoneNumber, " 48 " + normalizedPhoneNumber, "+48 " + normalizedPhoneNumber, "0048 " + normalizedPhoneNumber };
        // Exact match against the upper-cased mobile or stationary phone. There is no RemovedDate
        // filter.
        return await _context.Contact.Where(x => phoneNumbers.Contains(x.MobilePhone.ToUpper()) || phoneNumbers.Contains(x.StationaryPhone.ToUpper()))
            .Select(x => x.Id).ToListAsync();
    }

    public async Task<List<Guid>> GetContactIdsByEmail(string email)
    {
        // A case-insensitive substring match, so "abc" also finds "xabc@...". Removed contacts are
        // included.
        return await _context.Contact.Where(x => x.EmailAddress.ToUpper().Contains(email.ToUpper()))
            .Select(x => x.Id).ToListAsync();
    }


    /// <summary>
    /// Checks whether the id exists at all, including removed rows.
    /// </summary>
    public Task<bool> ExistsContact(Guid id)
    {
        return _context.Contact.AnyAsync(x => x.Id == id);
    }

    /// <summary>
    /// True when a different, not-removed contact already has this exact name. Excluding id keeps a
    /// contact from matching itself when its own value is checked.
    /// </summary>
    public Task<bool> ExistsContactName(Guid id, string name)
    {
        return _context.Contact.AnyAsync(x => !x.RemovedDate.HasValue &&
                                              x.Id != id && x.Name == name && !x.RemovedById.HasValue);
    }

    /// <summary>
    /// Same rule as ExistsContactName, applied to Description.
    /// </summary>
    public Task<bool> ExistsContactDescription(Guid id, string description)
    {
        return _context.Contact.AnyAsync(x => !x.RemovedDate.HasValue &&
                                              x.Id != id && x.Description == description &&
                                              !x.RemovedById.HasValue);
    }

    /// <summary>
    /// Same rule applied to EmailAddress, using the database's own string equality.
    /// </summary>
    public Task<bool> ExistsContactEmail(Guid id, string email)
    {
        return _context.Contact.AnyAsync(x => !x.RemovedDate.HasValue &&
                                              x.Id != id && x.EmailAddress == email &&
                                              !x.RemovedById.HasValue);
    }

    /// <summary>
    /// Same rule applied to MobilePhone, with no prefix normalization, unlike
    /// GetContactIdsByPhoneNumber.
    /// </summary>
    public Task<bool> ExistsContactMobilePhone(Guid id, string phone)
    {
        return _context.Contact.AnyAsync(x => !x.RemovedDate.HasValue &&
                                              x.Id != id && x.MobilePhone == phone &&
                                              !x.RemovedById.HasValue);
    }

    /// <summary>
    /// Same rule applied to StationaryPhone.
    /// </summary>
    public Task<bool> ExistsContactStationaryPhone(Guid id, string phone)
    {
        return _context.Contact.AnyAsync(x => !x.RemovedDate.HasValue &&
                                              x.Id != id && x.StationaryPhone == phone &&
                                              !x.RemovedById.HasValue);
    }

    /// <summary>
    /// Same rule applied to AddressCity.
    /// </summary>
    public Task<bool> ExistsContactCity(Guid id, string city)
    {
        return _context.Contact.AnyAsync(x => !x.RemovedDate.HasValue &&
                                              x.Id != id && x.AddressCity == city &&
                                              !x.RemovedById.HasValue);
    }

    /// <summary>
    /// Same rule applied to AddressStreet.
    /// </summary>
    public Task<bool> ExistsContactStreet(Guid id, string street)
    {
        return _context.Contact.AnyAsync(x => !x.RemovedDate.HasValue &&
                                              x.Id != id && x.AddressStreet == street &&
                                              !x.RemovedById.HasValue);
    }

    /// <summary>
    /// Same rule applied to AddressZipCode.
    /// </summary>
    public Task<bool> ExistsContactZipCode(Guid id, string zipCode)
    {
        return _context.Contact.AnyAsync(x => !x.RemovedDate.HasValue &&
                                              x.Id != id && x.AddressZipCode == zipCode &&
                                              !x.RemovedById.HasValue);
    }

    /// <summary>
    /// Same rule applied to AddressProvince.
    /// </summary>
    public Task<bool> ExistsContactProvince(Guid id, string province)
    {
        return _context.Contact.AnyAsync(x => !x.RemovedDate.HasValue &&
                                              x.Id != id && x.AddressProvince == province &&
                                              !x.RemovedById.HasValue);
    }

    /// <summary>
    /// Same rule applied to AddressCountry.
    /// </summary>
    public Task<bool> ExistsContactCountry(Guid id, string country)
    {
        return _context.Contact.AnyAsync(x => !x.RemovedDate.HasValue &&
                                              x.Id != id && x.AddressCountry == country &&
                                              !x.RemovedById.HasValue);
    }

    /// <summary>
    /// True when an attribute value with this definition and string value belongs to a different,
    /// not-removed contact than ccId.
    /// </summary>
    public async Task<bool> ExistsAttribute(Guid ccId, Guid attributeId, string value)
    {
        return await _context.ContactAttributeValue.AnyAsync(x =>
            !x.Parent.RemovedDate.HasValue &&
            x.ParentId != ccId && x.DefinitionId == attributeId &&
            x.StringValue == value && !x.Parent.RemovedById.HasValue);
    }

    public async Task<string> GetContactName(Guid id)
    {
        // FirstOrDefaultAsync yields null when the id is unknown, even though the return type is a
        // non-nullable string.
        return await _context.Contact.Where(x => x.Id == id).Select(x => x.Name).FirstOrDefaultAsync();
    }

    /// <summary>
    /// Registers a provider that turns a grid filter on a known member into a case-insensitive
    /// Contains expression. For any other member it returns null.
    /// </summary>
    private void ApplyDataSourceRequestFilter(DataFilterBuilder<ContactEF> filterBuilder)
    {
        filterBuilder.AddFilterProvider(entity =>
        {
            // A null filter value becomes "", so Contains("") matches every row with a non-null
            // field. The value is upper-cased once and reused by every branch.
            var value = (entity.Value ?? "").ToString().ToUpper();
            if (entity.Member == ADDRESS)
            {
                // A contact matches if any of the five address parts contains the value. For
                // example, "AB1" matches a zip code of "ab12".
                return y => y.AddressCity.ToUpper().Contains(value) ||
                            y.AddressCountry.ToUpper().Contains(value) ||
                            y.AddressProvince.ToUpper().Contains(value) ||
                            y.AddressStreet.ToUpper().Contains(value) ||
                            y.AddressZipCode.ToUpper().Contains(value);
            }

            if (entity.Member == PHONENUMBERS)
            {
                return y => y.MobilePhone.ToUpper().Contains(value) ||
                            y.StationaryPhone.ToUpper().Contains(value);
            }

            if (entity.Member == "Name")
            {
                return y => y.Name.ToUpper().Contains(value);
            }

            if (entity.Member == "Description")
            {
                return y => y.Description.ToUpper().Contains(value);
            }

            if (entity.Member == "EmailAddress")
            {
                return y => y.EmailAddress.ToUpper().Contains(value);
            }

            if (entity.Member == "OrganizationsFormatted")
            {
                // Matches when any related organization's name contains the value.
                return y => y.ContactRelation.Any(x => x.Organization.Name.ToUpper().Contains(value));
            }

            if (entity.Member == "EmailAddressAndName")
            {
                // Lower-cases both sides, so the already upper-cased value still compares
                // case-insensitively against the e-mail or the name.
                return y =>
                    y.EmailAddress.ToLower().Contains(value.ToLower()) ||
                    y.Name.ToLower().Contains(value.ToLower());
            }

            return null;
        });
    }

    /// <summary>
    /// Registers sort keys for composite columns and returns the same builder.
    /// </summary>
    private DataFilterBuilder<ContactEF> ApplyDataSourceRequestSort(DataFilterBuilder<ContactEF> filterBuilder)
    {
        filterBuilder.AddSortProvider(x =>
        {
            if (x.Member == ADDRESS)
            {
                // Nulls become "" before joining with spaces, so the address sorts by city first,
                // then street, zip code, province and country.
                return y => (y.AddressCity ?? "") + " " + (y.AddressStreet ?? "") + " "
                                                              + (y.AddressZipCode ?? "") + " " + (y.AddressProvince ?? "") + " " + (y.AddressCountry ?? "");
            }

            if (x.Member == PHONENUMBERS)
            {
                // Sorts by the mobile number, then the stationary number, joined by ";".
                return y => y.MobilePhone + ";" + y.StationaryPhone;
            }

            if (x.Member == "OrganizationsFormatted")
            {
                // Sorts by the number of organization relations, not by organization names.
                return y => y.ContactRelation.Count(x => x.Organization != null);
            }

            return null;
        });

        return filterBuilder;
    }

    public async Task MarkAsDisabledByDirectoryServiceObjectId(string objectId)
    {
        // ExecuteUpdateAsync issues a single UPDATE in the database without loading entities. It
        // bypasses the change tracker and SaveChanges, and it affects every contact with this
        // object id, removed or not.
        await _context.Contact
            .Where(x => x.DirectoryServiceObjectId == objectId)
            .ExecuteUpdateAsync(x => x.SetProperty(x => x.Disabled, true));
    }

    public async Task UnMarkDisabledByDirectoryServiceObjectId(string objectId)
    {
        // The reverse of the method above: a bulk UPDATE that clears Disabled on all contacts with
        // the object id.
        await _context.Contact
            .Where(x => x.DirectoryServiceObjectId == objectId)
            .ExecuteUpdateAsync(x => x.SetProperty(x => x.Disabled, false));
    }
    public async Task<bool> CheckContactByExternalKey(string externalKey)
    {
        // Exact comparison on the key, including removed contacts.
        return await GetEntityRepository().AnyAsync(x => x.ExternalKey == externalKey);
    }

    public Task<bool> ExistsContactExternalKey(Guid id, string externalKey)
    {
        // Case-insensitive and null-as-empty comparison, as in GetContactByExternalKey. Another
        // contact with a matching key counts even if it is removed.
        return GetEntityRepository().AnyAsync(x => x.Id != id && (x.ExternalKey + "").ToUpper() == (externalKey + "").ToUpper());
    }
    public async Task<Guid?> GetContactIdByExternalKey(string externalKey)
    {
        // Exact comparison. Guid.Empty from an empty result is turned into null below.
        var result = await _context.Contact
            .Where(c =>c.ExternalKey == externalKey)
            .Select(x => x.Id)
            .FirstOrDefaultAsync();

        return result == Guid.Empty ? null : result;
    }

    public bool CheckIfContactIsInAnyOrganizations(Guid id)
    {
        // A synchronous query that blocks the calling thread until the database answers. It is
        // true when any relation of the contact has an OrganizationId.
        return _context.ContactRelation
            .Where(x => x.ContactId == id)
            .Any(x => x.OrganizationId.HasValue);
    }
}
