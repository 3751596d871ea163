/*
 * Answers person queries for a data-access repository: paged person lists split by whether each
 * person is linked to a given document, id lists by role, disable date or login date, and
 * existence checks used to keep identifiers and attribute values unique. Every query starts from
 * the EF person set, through GetEntityRepository or _context.Person, and is narrowed with LINQ
 * before one awaited database call. The paged lists add an optional access-level specification,
 * take the total count, and only then apply the paging and sorting in DataQuery.
 */
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.DataAccess.Core.Extensions;
using System;
using System.Buffers.Text;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Specifications.Persons;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Shared.Common;

namespace Pelbefen.DataAccess.Core.Repositories;

public partial class PersonDAORepository : CRUDDAORepository<Person, PersonEF>
{
    /// <summary>
    /// Counts before ApplyDataQuery so the total covers all matches, not just the page. With no
    /// DataSourceRequest the result is one page holding everything: with 37 matches it reports page
    /// 1 and page size 37.
    /// </summary>
    public async Task<DataAccessResult<PersonDto>> GetAllRelatedToDocument(DataQuery dataQuery, Guid documentId,
        List<PersonDataAccessLevel> accesslevels)
    {
        IQueryable<PersonEF> q = GetEntityRepository();
        // Disabled persons and persons carrying a SystemCode are never listed.
        q = q.Where(x => !x.Disabled && !x.SystemCode.HasValue);

        // A null list skips the access filter, so all persons pass; an empty list is still handed
        // to the specification.
        if (accesslevels != null)
        {
            PersonAccessibleSpecification specification = new PersonAccessibleSpecification(accesslevels);
            q = q.Where(specification.ToExpression());
        }

        q = q.Where(x => x.DocumentRelation.Any(r => r.DocumentId == documentId));

        int totalCount = await q.CountAsync();
        q = q.ApplyDataQuery(dataQuery);

        DataAccessResult<PersonDto>
            z = new DataAccessResult<PersonDto>(await q.Select(x => new PersonDto()
            {
                Id = x.Id,
                FullName = x.FullName,
                DisplayValue = x.DisplayValue,
                PhotoFileResourceId = x.PhotoFileResourceId,
            }).ToListAsync());

        z.SetTotalCount(totalCount);
        z.SetPage(dataQuery.DataSourceRequest?.Page ?? 1);
        z.SetPageSize(dataQuery.DataSourceRequest?.PageSize ?? totalCount);
        return z;
    }

    /// <summary>
    /// Mirrors GetAllRelatedToDocument with the document condition negated, and leaves
    /// PhotoFileResourceId out of each row.
    /// </summary>
    public async Task<DataAccessResult<PersonDto>> GetAllNotRelatedToDocument(DataQuery dataQuery, Guid documentId,
        List<PersonDataAccessLevel> accesslevels)
    {
        IQueryable<PersonEF> q = GetEntityRepository();
        q = q.Where(x => !x.Disabled && !x.SystemCode.HasValue);

        if (accesslevels != null)
        {
            PersonAccessibleSpecification specification = new PersonAccessibleSpecification(accesslevels);
            q = q.Where(specification.ToExpression());
        }

        // A person with no document relations at all matches here.
        q = q.Where(x => !x.DocumentRelation.Any(r => r.DocumentId == documentId));

        int totalCount = await q.CountAsync();
        q = q.ApplyDataQuery(dataQuery);

        DataAccessResult<PersonDto>
            z = new DataAccessResult<PersonDto>(await q.Select(x => new PersonDto()
            {
                Id = x.Id,
                FullName = x.FullName,
                DisplayValue = x.DisplayValue,
            }).ToListAsync());

        z.SetTotalCount(totalCount);
        z.SetPage(dataQuery.DataSourceRequest?.Page ?? 1);
        z.SetPageSize(dataQuery.DataSourceRequest?.PageSize ?? totalCount);
        return z;
    }

    /// <summary>
    /// The three public wrappers differ only in the role kind passed to the shared query.
    /// </summary>
    public async Task<List<Guid>> GetPersonIdsWithAgentServiceDeskRoleWithoutSystemPersons() =>
        await GetPersonIdsWithAgentRoleWithoutSystemPersons(UserRoleKind.AgentServiceDesk);

    public async Task<List<Guid>> GetPersonIdsWithAgentManagementRoleWithoutSystemPersons() =>
        await GetPersonIdsWithAgentRoleWithoutSystemPersons(UserRoleKind.AgentManagement);

    public async Task<List<Guid>> GetPersonIdsWithBusinessApproverRoleWithoutSystemPersons() =>
        await GetPersonIdsWithAgentRoleWithoutSystemPersons(UserRoleKind.BusinessApprover);

    /// <summary>
    /// A person qualifies through a role granted directly on any of their user identities, or
    /// through the default role of any user group they belong to. Disabled and system persons are
    /// left out, and a role kind outside the three handled ones throws ArgumentOutOfRangeException.
    /// </summary>
    private async Task<List<Guid>> GetPersonIdsWithAgentRoleWithoutSystemPersons(UserRoleKind roleKind)
    {
        return roleKind switch
        {
            UserRoleKind.AgentServiceDesk => await _context.Person
                .Where(x => !x.Disabled && !x.SystemCode.HasValue)
                .Where(person => person.UserIdentity.Any(userIdentity =>
                                     userIdentity.UserIdentityRole.Any(userIdentityRole =>
                                         userIdentityRole.Role.IsAgentServiceDesk)) ||
                                 person.UserGroupMember.Any(groupMember =>
                                     groupMember.UserGroup.DefaultRoleId.HasValue &&
                                     groupMember.UserGroup.DefaultRole.IsAgentServiceDesk))
                .Select(person => person.Id)
                .ToListAsync(),

            UserRoleKind.AgentManagement => await _context.Person
                .Where(x => !x.Disabled && !x.SystemCode.HasValue)
                .Where(person => person.UserIdentity.Any(userIdentity =>
                                     userIdentity.UserIdentityRole.Any(userIdentityRole =>
                                         userIdentityRole.Role.IsAgentManagement)) ||
                                 person.UserGroupMember.Any(groupMember =>
                                     groupMember.UserGroup.DefaultRoleId.HasValue &&
                                     groupMember.UserGroup.DefaultRole.IsAgentManagement))
                .Select(person => person.Id)
                .ToListAsync(),
            UserRoleKind.BusinessApprover => await _context.Person
                .Where(x => !x.Disabled && !x.SystemCode.HasValue)
                .Where(person =>
                    person.UserIdentity.Any(userIdentity =>
                        userIdentity.UserIdentityRole.Any(userIdentityRole => userIdentityRole.Role.BusinessApprover)) ||
                    person.UserGroupMember.Any(groupMember =>
                        groupMember.UserGroup.DefaultRoleId.HasValue &&
                        groupMember.UserGroup.DefaultRole.BusinessApprover))
                .Select(person => person.Id)
                .ToListAsync(),
            _ => throw new ArgumentOutOfRangeException(nameof(roleKind))
        };
    }

    /// <summary>
    /// The bound is inclusive: a person disabled exactly at date is returned. Persons with no
    /// DisabledDate never match.
    /// </summary>
    public async Task<List<Guid>> GetPersonIdsDisabledAfter(DateTime date) => await _context.Person
        .Where(x => x.DisabledDate.HasValue && x.DisabledDate >= date)
        .Select(x => x.Id)
        .ToListAsync();

    /// <summary>
    /// Uses the DisabledDate column and the person's own IsAgentServiceDesk flag, not the Disabled
    /// flag or the role tables used above.
    /// </summary>
    public async Task<List<Guid>> GetAllAgentIds() => await _context.Person
        .Where(x => !x.DisabledDate.HasValue && x.IsAgentServiceDesk)
        .Select(x => x.Id)
        .ToListAsync();

    /// <summary>
    /// The complement of GetAllAgentIds among persons with no DisabledDate, further limited to
    /// logins at or after date.
    /// </summary>
    public async Task<List<Guid>> GetNonAgentIdsLoggedInSince(DateTime date) =>
        await _context.Person
            .Where(x => !x.DisabledDate.HasValue && !x.IsAgentServiceDesk && x.LastLoginDate >= date)
            .Select(x => x.Id)
            .ToListAsync();

    /// <summary>
    /// Both the domain controller and the synchronisation configuration must match, and persons
    /// with a null or empty DirectoryServiceObjectId are dropped, so every returned string is
    /// non-empty.
    /// </summary>
    public async Task<List<string>> GetAllPersonDirectoryServiceObjectIdsByDomainId(Guid domainControllerId,
        Guid configId) => await _context.Person
        .Where(x => x.DomainControllerId == domainControllerId &&
                    x.DirectoryServiceSynchronizationConfigurationId == configId &&
                    !string.IsNullOrEmpty(x.DirectoryServiceObjectId))
        .Select(x => x.DirectoryServiceObjectId)
        .ToListAsync();

    private IQueryable<PersonEF> ApplyWith(IQueryable<PersonEF> query, DataQuery dataQuery)
    {
        // Remove returns true only when the token was present, and it also takes the token out of
        // With. The include of attribute values and their definitions is added only in that case.
        if (dataQuery.With?.Remove("AttributeValues.Attribute") == true)
            query = query
                .Include(c => c.AttributeValues)
                .ThenInclude(x => x.Definition);
        return query;
    }

    /// <summary>
    /// Loads every attribute definition first so the filter builder can register a handler for each
    /// attribute.
    /// </summary>
    private async Task<IQueryable<PersonEF>> CreateBaseQueryForGetAll(DataQuery dataQuery,
        List<PersonDataAccessLevel> dataAccessLevels = null)
    {
        var attributeDefinitions =
            await _context.AttributeDefinition.ToListAsync();

        var q = GetEntityRepository().AsQueryable();
        q = ApplyWith(q, dataQuery);

        // As in the paged lists, a null access-level list means no access restriction.
        if (dataAccessLevels != null)
        {
            PersonAccessibleSpecification specification = new PersonAccessibleSpecification(dataAccessLevels);
            q = q.Where(specification.ToExpression());
        }

        var filterAndSortHandler =
            new DataFilterBuilder<PersonEF>().AddPersonFiltersAndSorts(_context)
                .AddAttributesFilterAndSortHandlers(attributeDefinitions, null);

        // The builder is given the request directly; the query returned is the one shaped by
        // ApplyWith and the access specification.
        filterAndSortHandler.BuildAndApply(dataQuery.DataSourceRequest);
        return q;
    }

    /// <summary>
    /// Returns false both for a person that is not removed and for an id that does not exist.
    /// </summary>
    public async Task<bool> IsRemoved(Guid personId)
    {
        return await _context.Person.AnyAsync(x => x.Id == personId && x.RemovedDate.HasValue);
    }

    /// <summary>
    /// True when some other person who is not removed already holds the same value for this
    /// attribute definition, so a person never clashes with their own value. The comparison uses
    /// StringValue only.
    /// </summary>
    public async Task<bool> ExistsAttribute(Guid personId, Guid attributeId, string value)
    {
        return await _context.PersonAttributeValue.AnyAsync(x =>
            !x.Parent.RemovedDate.HasValue && x.ParentId != personId && x.DefinitionId == attributeId &&
            x.StringValue == value);
    }

    /// <summary>
    /// Appending an empty string makes a null compare like an empty value, and ToUpper makes the
    /// match case-insensitive. The person with the given id is excluded, so saving a record
    /// unchanged finds no clash.
    /// </summary>
    public Task<bool> ExistsPersonIdentificationNumber(Guid id, string identificationNumber) =>
        _context.Person.AnyAsync(x => x.Id != id && (x.IdentificationNumber + "").ToUpper() == (identificationNumber + "").ToUpper());

    /// <summary>
    /// Unlike the identification-number check, this comparison is exact and case-sensitive.
    /// </summary>
    public Task<bool> ExistsPersonNationalIdNumber(Guid id, string nationalIdNumber) =>
        _context.Person.AnyAsync(x => x.Id != id && x.NationalIdNumber == nationalIdNumber);

    /// <summary>
    /// Same null-as-empty, case-insensitive rule as ExistsPersonIdentificationNumber, applied to
    /// the external key.
    /// </summary>
    public Task<bool> ExistsPersonExternalKey(Guid id, string externalKey) =>
        _context.Person.AnyAsync(x => x.Id != id && (x.ExternalKey + "").ToUpper() == (externalKey + "").ToUpper());

    /// <summary>
    /// Looks only at roles assigned to the person's user identities; a role received through a
    /// group's default role is not counted here.
    /// </summary>
    public async Task<bool> HasRole(Guid personId, Guid roleId) =>
        await _context.UserIdentityRole
            .AnyAsync(x =>
                x.UserIdentity.PersonId == personId &&
                x.RoleId == roleId);


    /// <summary>
    /// These three forward to HasAgentRole with the matching role kind.
    /// </summary>
    public Task<bool> HasAgentServiceDeskRole(Guid personId) => HasAgentRole(personId, UserRoleKind.AgentServiceDesk);
    public Task<bool> HasAgentManagementRole(Guid personId) => HasAgentRole(personId, UserRoleKind.AgentManagement);
    public Task<bool> HasBusinessApproverRole(Guid personId) => HasAgentRole(personId, UserRoleKind.BusinessApprover);
}
