/*
 * Looks up people for the person repository by their links to issues, user groups, organizations,
 * organizational structures and reporter organizations. Most methods build an EF Core query over
 * _context or GetEntityRepository, narrow it with Where clauses, and pass it to the inherited
 * GetAllAsync or to the private GetAllForList. GetAllForList turns the rows into PersonListDto
 * items and adds a total count. The two organization-membership lookups build one LinqKit
 * predicate that starts from "not removed" and can be narrowed by an access-level specification.
 * The small lookups return a single id or language, or null when no row matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Domain.Specifications.Persons;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Core.Person;


namespace Pelbefen.DataAccess.Core.Repositories;

public partial class PersonDAORepository : CRUDDAORepository<Person, PersonEF>
{
    /// <summary>
    /// Finds the person on the issue's most recent assignee relation. Rows are sorted by
    /// CreatedDate ascending and the last one is taken. Returns null when the issue has no assignee
    /// relation that carries a person.
    /// </summary>
    public async Task<Guid?> GetLastAssignedPersonIdOfIssue(Guid issueId)
    {
        return await _context.IssueRelation
            .Where(x => x.IssueId == issueId)
            .Where(x => x.PersonId.HasValue)
            .Where(x => x.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Assignee)
            .OrderBy(x => x.CreatedDate)
            .Select(x => x.PersonId)
            .LastOrDefaultAsync();
    }

    /// <summary>
    /// Lists active people (not removed, not disabled) who are not members of the given user group.
    /// dataQuery is not applied, so the list is never paged. The total count is a second query over
    /// the same filter, so it equals the number of items returned.
    /// </summary>
    public async Task<DataAccessResult<PersonListDto>> GetAllUserGroupNoMembers(Guid userGroupId, DataQuery dataQuery)
    {
        var q = _context.Person.Where(c => !c.RemovedDate.HasValue && !c.Disabled && !c.UserGroupMember.Any(x => x.UserGroupId == userGroupId))
            .Include(x => x.UserIdentity)
            .ThenInclude(y => y.UserIdentityLogin)
            .ThenInclude(z => z.UserLogin)
            ;

        var m = await q.Select(x => new PersonListDto { Id = x.Id, FullName = x.FirstName + " " + x.LastName, Login = x.UserLogins, DisplayValue = x.DisplayValue }).ToListAsync();

        var _result = new DataAccessResult<PersonListDto>(m);

        _result.SetTotalCount(await q.CountAsync());

        return _result;
    }

    /// <summary>
    /// People not linked to the organization. Passing null for accesslevels skips the access-level
    /// narrowing altogether.
    /// </summary>
    public async Task<DataAccessResult<PersonListDto>> GetAllNotRelatedToOrganization(
        Guid organizationId,
        DataQuery dataQuery, List<PersonDataAccessLevel> accesslevels)
    {
        IQueryable<PersonEF> query = GetEntityRepository();
        // The LinqKit starter holds the "not removed" condition, so each And call narrows that
        // base condition rather than replacing it.
        ExpressionStarter<PersonEF> filters = PredicateBuilder.New<PersonEF>(p => !p.RemovedDate.HasValue);

        if (accesslevels != null)
        {
            PersonAccessibleSpecification specification = new PersonAccessibleSpecification(accesslevels);
            filters = filters.And(specification.ToExpression());
        }

        filters = filters.And(x => !x.OrganizationPerson.Any(o => o.OrganizationId == organizationId));
        // The combined ExpressionStarter becomes a single expression tree, so the whole filter is
        // translated to SQL.
        query = query.Where(filters);

        return await GetAllForList(query, dataQuery);
    }

    /// <summary>
    /// Mirror of GetAllNotRelatedToOrganization. The only difference is that the organization link
    /// is required instead of excluded.
    /// </summary>
    public async Task<DataAccessResult<PersonListDto>> GetAllRelatedToOrganization(
        Guid organizationId,
        DataQuery dataQuery, List<PersonDataAccessLevel> accesslevels)
    {
        IQueryable<PersonEF> query = GetEntityRepository();
        ExpressionStarter<PersonEF> filters = PredicateBuilder.New<PersonEF>(p => !p.RemovedDate.HasValue);

        if (accesslevels != null)
        {
            PersonAccessibleSpecification specification = new PersonAccessibleSpecification(accesslevels);
            filters = filters.And(specification.ToExpression());
        }


        filters = filters.And(x => x.OrganizationPerson.Any(o => o.OrganizationId == organizationId));
        query = query.Where(filters);
        

        return await GetAllForList(query, dataQuery);
    }

    /// <summary>
    /// Shared list path: sorts by first name, then last name, applies the includes, filters and
    /// sorts from dataQuery, pages the rows, and projects them to PersonListDto.
    /// </summary>
    private async Task<DataAccessResult<PersonListDto>> GetAllForList(IQueryable<PersonEF> query, DataQuery dataQuery)
    {
        // This default order is set before ApplySorts, so requested sorts are applied on top of
        // it.
        query = query.OrderBy(x => x.FirstName).ThenBy(x => x.LastName);
        DataFilterBuilder<PersonEF> filterBuilder = new DataFilterBuilder<PersonEF>();
        // Filters
        filterBuilder
            .AddPersonFiltersAndSorts(_context)
            .BuildAndApply(dataQuery.DataSourceRequest);

        query = query.ApplyIncludes(dataQuery.With);
        query = query.ApplyFilter(dataQuery.DataSourceRequest?.Filters);
        query = query.ApplySorts(dataQuery.DataSourceRequest?.Sorts);
        // query2 gets the paging and query keeps the unpaged filter. The total count is then taken
        // over every match, not just one page. For example, a page of 20 items out of 45 matches
        // still reports a total of 45.
        IQueryable<PersonEF> query2 = query;

        // Without a DataSourceRequest, nothing is paged and every matching row is returned.
        if (dataQuery.DataSourceRequest != null)
        {
            query2 = query2.ApplyPages(dataQuery.DataSourceRequest.Page, dataQuery.DataSourceRequest.PageSize);
        }

        // Paged Data
        List<PersonListDto> m = await query2.Select(x => new PersonListDto
        { Id = x.Id, FullName = x.FirstName + " " + x.LastName, Login = x.UserLogins, DisplayValue = x.DisplayValue}).ToListAsync();
        DataAccessResult<PersonListDto> _result = new DataAccessResult<PersonListDto>(m);
        _result.SetTotalCount(await query.CountAsync());
        return _result;
    }

    /// <summary>
    /// Members of the user group, with their identities and logins loaded. Unlike the non-member
    /// lookup, removed and disabled people are not filtered out.
    /// </summary>
    public Task<DataAccessResult<Person>> GetAllUserGroupMembers(Guid userGroupId, DataQuery dataQuery)
    {
        IQueryable<PersonEF> query = _context.Person.Where(c => c.UserGroupMember.Any(x => x.UserGroupId == userGroupId))
                .Include(x => x.UserIdentity)
                .ThenInclude(x => x.UserLogin)
            ;

        return GetAllAsync(query, dataQuery);
    }

    /// <summary>
    /// Same membership filter as GetAllUserGroupMembers, but the context does not track the
    /// entities, so changes to them are not saved through it. It also passes an empty DataQuery, so
    /// no caller filtering or paging applies.
    /// </summary>
    public Task<DataAccessResult<Person>> GetAllUserGroupMembersAsNoTracking(Guid userGroupId)
    {
        IQueryable<PersonEF> query = _context.Person
            .Where(c => c.UserGroupMember.Any(x => x.UserGroupId == userGroupId)).AsNoTracking();

        return GetAllAsync(query, new DataQuery());
    }

    /// <summary>
    /// Reads the person ids straight from the membership table without loading Person rows.
    /// Duplicates are kept as stored.
    /// </summary>
    public async Task<List<Guid>> GetAllUserGroupMemberIds(Guid userGroupId)
    {
        return await _context.UserGroupMember
            .Where(x => x.UserGroupId == userGroupId)
            .Select(y => y.PersonId).ToListAsync();
    }

    public Task<DataAccessResult<Person>> GetAllAgents(DataQuery dataQuery)
    {
        // An agent is a person with at least one identity that has at least one role flagged
        // IsAgentServiceDesk. Removed people are not excluded.
        IQueryable<PersonEF> query = _context.Person.Where(c => c.UserIdentity.Any(x => x.UserIdentityRole.Any(y => y.Role.IsAgentServiceDesk)));

        return GetAllAsync(query, dataQuery);
    }

    public Task<LanguageCode?> GetPersonLanguage(Guid id)
    {
        // The cast to a nullable type makes an unknown id return null instead of the enum's
        // default value.
        return _context.Person.Where(x => x.Id == id).Select(x => (LanguageCode?)x.Language).FirstOrDefaultAsync();
    }

    public Task<Guid?> GetPersonUserIdentityId(Guid id)
    {
        // Only identities that have not been removed count. The nullable cast makes a missing
        // identity return null.
        return _context.UserIdentity.Where(x => x.PersonId == id && !x.RemovedDate.HasValue).Select(x => (Guid?)x.Id).FirstOrDefaultAsync();
    }

    /// <summary>
    /// Get accessible persons for a specific organization
    /// </summary>
    /// <param name="organizationId">Organization ID to filter by</param>
    /// <param name="dataQuery">Query parameters for filtering and pagination</param>
    /// <returns>DataAccessResult containing filtered persons</returns>
    public Task<DataAccessResult<Person>> GetAllForOgranization(Guid organizationId, DataQuery dataQuery)
    {
        IQueryable<PersonEF> query = GetEntityRepository();

        // ApplyWith receives the query before the organization filter is added. GetAllAsync later
        // gets the composed query together with the same dataQuery.
        query = ApplyWith(query, dataQuery);

        // Apply organization filter
        query = query.Where(x => x.OrganizationPerson.Any(o => o.OrganizationId == organizationId));

        // Apply additional filters
        DataFilterBuilder<PersonEF> filterBuilder = new DataFilterBuilder<PersonEF>();
        filterBuilder
            .AddPersonFiltersAndSorts(_context)
            .BuildAndApply(dataQuery.DataSourceRequest);

        return GetAllAsync(query, dataQuery);
    }

    /// <summary>
    /// Get accessible persons for specific organizational structures
    /// </summary>
    /// <param name="organizationalStructureIds">Organizational structure IDs to filter by</param>
    /// <param name="dataQuery">Query parameters for filtering and pagination</param>
    /// <returns>DataAccessResult containing filtered persons</returns>
    public Task<DataAccessResult<Person>> GetAllForOgranizationalStructures(List<Guid> organizationalStructureIds, DataQuery dataQuery)
    {
        IQueryable<PersonEF> query = GetEntityRepository();

        query = ApplyWith(query, dataQuery);

        // Apply organization filter
        query = query.Where(x => x.OrganizationPerson.Any(o => organizationalStructureIds.Contains(o.OrganizationalStructureId.Value)));

        // Apply additional filters
        DataFilterBuilder<PersonEF> filterBuilder = new DataFilterBuilder<PersonEF>();
        filterBuilder
            .AddPersonFiltersAndSorts(_context)
            .BuildAndApply(dataQuery.DataSourceRequest);

        return GetAllAsync(query, dataQuery);
    }

    /// <summary>
    /// Matches people by the reporter organization on their issue-reporter records, not by
    /// organization membership.
    /// </summary>
    public Task<DataAccessResult<Person>> GetAllForReporterOgranization(Guid reporterOrganizationId, DataQuery dataQuery)
    {
        IQueryable<PersonEF> query = GetEntityRepository();

        query = ApplyWith(query, dataQuery);

        // Apply organization filter
        query = query.Where(x => x.IssueReporter.Any(o => o.ReporterOrganizationId == reporterOrganizationId));

        // Apply additional filters
        DataFilterBuilder<PersonEF> filterBuilder = new DataFilterBuilder<PersonEF>();
        filterBuilder
            .AddPersonFiltersAndSorts(_context)
            .BuildAndApply(dataQuery.DataSourceRequest);

        return GetAllAsync(query, dataQuery);
    }
}
