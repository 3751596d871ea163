/*
 * Reads, checks and bulk-changes rows of the issue relation table, where each row ties one issue
 * to one other record, such as a parent issue, person, user group, organization, contact,
 * document, cost center, asset, configuration item, product, project, checklist task or file
 * attachment, chosen by which foreign key is set. A row may also carry a relation context, whose
 * SystemCode marks a role such as assignee or observer, and an attribute id. Most readers build a
 * filtered query on the shared EntityContext and pass it, with a DataQuery, to the inherited
 * GetAllAsync. The rest run EF Core directly to project, group into dictionaries, test existence,
 * or update and delete in bulk.
 */
using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Products;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    /// <summary>
    /// Represents the IssueRelation Entity Repository (communicating with database). 
    /// </summary>
    /// <seealso cref="Pelbefen.DataAccess.Core.Repositories.Common.CRUDDAORepository{Pelbefen.Domain.Entities.HelpDesk.IssueRelation, Pelbefen.DataAccess.Entities.Models.IssueRelationEF}" />
    public class IssueRelationDAORepository : CRUDDAORepository<Domain.Entities.HelpDesk.IssueRelation, IssueRelationEF>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IssueRelationDAORepository"/> class.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="mapper">The mapper.</param>
        public IssueRelationDAORepository(EntityContext context, IMapper mapper) : base(context, mapper) { }

        /// <summary>
        /// Gets the entity repository.
        /// </summary>
        /// <returns></returns>
        protected override DbSet<IssueRelationEF> GetEntityRepository() => _context.IssueRelation;

        #region -- Get objects methods --
        /// <summary>
        /// Every relation row of the issue, whatever its target kind or context, goes to the
        /// inherited GetAllAsync with an empty DataQuery.
        /// </summary>
        public Task<DataAccessResult<Pelbefen.Domain.Entities.HelpDesk.IssueRelation>> GetAllForIssueAsync(Guid issueId)
        {
            return GetAllAsync(_context.IssueRelation.Where(x => x.IssueId == issueId), new DataQuery());
        }

        public Task<DataAccessResult<Pelbefen.Domain.Entities.HelpDesk.IssueRelation>> GetAllForIssueWithAttributeValuesAsync(Guid issueId)
        {
            // AddWith puts the name "AttributeValues" into the DataQuery, so GetAllAsync receives
            // that property name along with the same issue filter as GetAllForIssueAsync.
            DataQuery query = new DataQuery().AddWith(nameof(IssueRelation.AttributeValues));

            return GetAllAsync(_context.IssueRelation.Where(x => x.IssueId == issueId), query);
        }

        /// <summary>
        /// Uses the same issue filter as GetAllForIssueAsync, but marks the query AsNoTracking, so
        /// EF Core does not track the loaded rows in the context. Only the Data of the result is
        /// returned, copied into a new list.
        /// </summary>
        public async Task<List<Pelbefen.Domain.Entities.HelpDesk.IssueRelation>> GetAllForIssueAsNoTracking(Guid issueId)
        {
            return (await GetAllAsync(_context.IssueRelation.Where(x => x.IssueId == issueId).AsNoTracking(), new DataQuery())).Data.ToList();
        }

        /// <summary>
        /// Gets the issue parent relation.
        /// </summary>
        /// <param name="issueId">The issue identifier.</param>
        /// <param name="parentIssueId">The parent issue identifier.</param>
        /// <param name="contextId">The context identifier.</param>
        /// <returns></returns>        
        public Task<DataAccessResult<Pelbefen.Domain.Entities.HelpDesk.IssueRelation>> GetIssueParentRelation(Guid issueId, Guid parentIssueId, Guid? contextId)
        {
            // All three keys must match. EF Core's default null semantics make a null contextId
            // match only rows with no relation context, so a caller looking for a context-free
            // link passes null.
            return GetAllAsync(_context.IssueRelation.Where(x => x.IssueId == issueId
                                                            && x.ParentIssueId == parentIssueId
                                                            && x.IssueRelationContextId == contextId), new DataQuery());
        }

        /// <summary>
        /// Gets the issue issue relation.
        /// </summary>
        /// <param name="issueId">The issue identifier.</param>
        /// <returns></returns>        
        public Task<DataAccessResult<Pelbefen.Domain.Entities.HelpDesk.IssueRelation>> GetIssueIssueRelation(Guid issueId)
        {
            // Filters on ParentIssueId, so it returns the rows in which the given issue is the
            // parent, not the rows owned by it. GetEntityRepository yields the same IssueRelation
            // set as _context.IssueRelation.
            return GetAllAsync(GetEntityRepository().Where(x => x.ParentIssueId == issueId), new DataQuery());
        }

        /// <summary>
        /// Gets the child issues relation.
        /// </summary>
        /// <param name="issueId">The issue identifier.</param>
        /// <returns></returns>        
        public Task<DataAccessResult<Pelbefen.Domain.Entities.HelpDesk.IssueRelation>> GetChildIssuesRelation(Guid issueId)
        {
            // Uses the same parent filter as GetIssueIssueRelation: each returned row points from
            // a child issue, held in its IssueId, to the given issue.
            return GetAllAsync(GetEntityRepository().Where(x => x.ParentIssueId == issueId), new DataQuery());
        }

        /// <summary>
        /// Gets the parent issue relation.
        /// </summary>
        /// <param name="issueId">The issue identifier.</param>
        /// <returns></returns>        
        public Task<DataAccessResult<Pelbefen.Domain.Entities.HelpDesk.IssueRelation>> GetParentIssueRelation(Guid issueId)
        {
            // Returns the given issue's own rows that name a parent. The HasValue test drops its
            // other relations, so an issue with no parent link yields an empty result.
            return GetAllAsync(_context.IssueRelation.Where(x => x.IssueId == issueId && x.ParentIssueId.HasValue), new DataQuery());
        }

        /// <summary>
        /// Gets the issue person relation.
        /// </summary>
        /// <param name="issueId">The issue identifier.</param>
        /// <param name="personId">The person identifier.</param>
        /// <param name="contextId"></param>
        /// <returns></returns>        
        public Task<DataAccessResult<Pelbefen.Domain.Entities.HelpDesk.IssueRelation>> GetIssuePersonRelation(Guid issueId, Guid personId, Guid? contextId)
        {
            // Finds the exact person link in one context. Include loads the IssueRelationContext
            // navigation, so callers can read the context without a second query. A null contextId
            // matches context-free rows only.
            return GetAllAsync(_context.IssueRelation
                .Where(x => x.IssueId == issueId
                        && x.PersonId == personId
                        && x.IssueRelationContextId == contextId)
                .Include(x => x.IssueRelationContext)
                , new DataQuery());
        }

        /// <summary>
        /// Gets the issue person relation.
        /// </summary>
        /// <param name="issueId">The issue identifier.</param>
        /// <param name="contextId">The context identifier.</param>
        /// <returns></returns>       
        public Task<DataAccessResult<Pelbefen.Domain.Entities.HelpDesk.IssueRelation>> GetIssuePersonRelations(Guid issueId, Guid? contextId)
        {
            // Returns all person links of the issue in one context. The PersonId != null test
            // excludes rows of other target kinds that share the same issue and context.
            return GetAllAsync(_context.IssueRelation
                .Where(x => x.IssueId == issueId
                        && x.PersonId != null
                        && x.IssueRelationContextId == contextId)

                .Include(x => x.IssueRelationContext)
                , new DataQuery());
        }

        /// <summary>
        /// Gets the issue user group relations.
        /// </summary>
        /// <param name="issueId">The issue identifier.</param>
        /// <param name="contextId">The context identifier.</param>
        /// <returns></returns>        
        public Task<DataAccessResult<Pelbefen.Domain.Entities.HelpDesk.IssueRelation>> GetIssueUserGroupRelations(Guid issueId, Guid? contextId)
        {
            // Same shape as GetIssuePersonRelations, but keeps rows whose target is a user group,
            // with their context loaded.
            return GetAllAsync(_context.IssueRelation
                .Where(x => x.IssueId == issueId
                        && x.UserGroupId != null
                        && x.IssueRelationContextId == contextId)
                .Include(x => x.IssueRelationContext)
                , new DataQuery());
        }

        /// <summary>
        /// Gets the issue person relation.
        /// </summary>
        /// <param name="issueId">The issue identifier.</param>
        /// <param name="attributeId"></param>
        /// <returns></returns>
        public Task<DataAccessResult<Pelbefen.Domain.Entities.HelpDesk.IssueRelation>> GetIssuePersonRelationsForAttributeWithAttributeValues(Guid issueId, Guid? attributeId)
        {
            // Keeps only context-free person links tied to the given attribute. A null attributeId
            // matches person links that have no attribute. The DataQuery passed here is empty.
            return GetAllAsync(_context.IssueRelation
                .Where(x => x.IssueId == issueId
                        && x.PersonId.HasValue
                        && x.IssueRelationContextId == null
                        && x.AttributeId == attributeId)
                , new DataQuery());
        }

        public Task<DataAccessResult<Domain.Entities.HelpDesk.IssueRelation>> GetAllIssuePersonRelationsWithNoContextAndNoAttibuteId()
        {
            // Spans every issue. It gathers all person links that have neither a context nor an
            // attribute, with no issue filter beyond IssueId being set, so its size grows with the
            // whole table.
            return GetAllAsync(_context.IssueRelation
                .Where(x => x.IssueId.HasValue
                        && x.PersonId.HasValue
                        && x.IssueRelationContextId == null
                        && x.AttributeId == null)
                , new DataQuery());
        }

        public Task<DataAccessResult<Domain.Entities.HelpDesk.IssueRelation>> GetIssueContactRelations(Guid issueId, Guid? contextId)
        {
            // Returns the contact links of the issue in one context, with the IssueRelationContext
            // navigation loaded. A null contextId matches context-free contact links.
            return GetAllAsync(_context.IssueRelation
                .Where(x => x.IssueId == issueId
                        && x.ContactId != null
                        && x.IssueRelationContextId == contextId)
                .Include(x => x.IssueRelationContext)
                , new DataQuery());
        }

        public Task<DataAccessResult<Domain.Entities.HelpDesk.IssueRelation>> GetIssueChecklistItemRelation(Guid issueId, Guid taskId)
        {
            // Returns links between the issue and one checklist task, matched by TaskId. There is
            // no context filter, so links in any context are returned.
            return GetAllAsync(_context.IssueRelation.Where(x => x.IssueId == issueId
                                                            && x.TaskId == taskId), new DataQuery());
        }

        public async Task<List<Domain.Entities.HelpDesk.IssueRelation>> GetAllAssigneePersonsOfIssueAsNoTracking(List<Guid> issueIds)
        {
            // Finds assignee rows for a batch of issues by the context's SystemCode rather than by
            // context id. issueIds.Contains becomes an SQL IN list, and an empty list yields an
            // empty result. Rows come back oldest first by CreatedDate. Each is projected into a
            // new domain object that carries only PersonId, IssueId and CreatedDate, so every
            // other property keeps its default.
            return await _context.IssueRelation.Where(x => x.IssueId.HasValue
                                                        && issueIds.Contains(x.IssueId.Value)
                                                        && x.PersonId != null
                                                        && x.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Assignee)
                .OrderBy(x => x.CreatedDate)
                .Select(x => new Domain.Entities.HelpDesk.IssueRelation
                {
                    PersonId = x.PersonId,
                    IssueId = x.IssueId,
                    CreatedDate = x.CreatedDate,
                })
                .AsNoTracking()
                .ToListAsync();
        }

        public async Task<Dictionary<Guid, List<Guid>>> GetAllIssuesGroupedByAssigneePerson(List<Guid> issueIds)
        {
            // Groups the same assignee rows as GetAllAssigneePersonsOfIssueAsNoTracking by person,
            // giving each assignee the ids of their issues. PersonId!.Value and IssueId!.Value are
            // always set, because the Where clause requires both. Grouping makes keys distinct, so
            // ToDictionaryAsync never meets a duplicate key. A person assigned twice to the same
            // issue lists that issue id twice.
            return await GetEntityRepository()
                    .Where(x => x.IssueId.HasValue
                                && issueIds.Contains(x.IssueId.Value)
                                && x.PersonId != null
                                && x.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Assignee)
                    .GroupBy(x => x.PersonId!.Value)
                    .Select(x => new
                    {
                        Key = x.Key,
                        IssueIds = x.Select(y => y.IssueId!.Value).ToList()
                    })
                    .ToDictionaryAsync(x => x.Key, x => x.IssueIds);
        }

        public async Task<Dictionary<Guid, List<Guid>>> GetAllIssuesGroupedByLastAssignedAssigneePerson(List<Guid> issueIds)
        {
            // Works like GetAllIssuesGroupedByAssigneePerson, but keeps a row only when its
            // CreatedDate equals the latest assignee CreatedDate for the same issue, found by a
            // correlated subquery. Example: issue A has assignee rows P1 at t1 and P2 at t2, with
            // t2 later; only P2's row survives, giving {P2: [A]}. If two assignee rows of one
            // issue share the latest CreatedDate, both persons get that issue.
            return await GetEntityRepository()
                .Where(x => x.IssueId.HasValue
                            && issueIds.Contains(x.IssueId.Value)
                            && x.PersonId != null
                            && x.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Assignee
                            && x.CreatedDate == _context.IssueRelation.Where(r => r.IssueId == x.IssueId
                              && r.PersonId.HasValue
                              && r.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Assignee).Max(r => r.CreatedDate))
                .GroupBy(x => x.PersonId!.Value)
                .Select(x => new
                {
                    Key = x.Key,
                    IssueIds = x.Select(y => y.IssueId!.Value).ToList()
                })
                .ToDictionaryAsync(x => x.Key, x => x.IssueIds);
        }

        public async Task<List<Domain.Entities.HelpDesk.IssueRelation>> GetAllObserversOfIssueAsNoTracking(List<Guid> issueIds)
        {
            // Same projection and ordering as GetAllAssigneePersonsOfIssueAsNoTracking, but the
            // role is the observer SystemCode. Only PersonId, IssueId and CreatedDate are filled.
            return await _context.IssueRelation.Where(x => x.IssueId.HasValue
                                                        && issueIds.Contains(x.IssueId.Value)
                                                        && x.PersonId != null
                                                        && x.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Observer)
                .OrderBy(x => x.CreatedDate)
                .Select(x => new Domain.Entities.HelpDesk.IssueRelation
                {
                    PersonId = x.PersonId,
                    IssueId = x.IssueId,
                    CreatedDate = x.CreatedDate,
                })
                .AsNoTracking()
                .ToListAsync();
        }

        public async Task<Dictionary<Guid, List<Guid>>> GetAllIssuesGroupedByObserverPerson(List<Guid> issueIds)
        {
            // Maps each observer person to the ids of the batch issues they observe. A person with
            // two observer rows on one issue lists it twice.
            return await GetEntityRepository()
                    .Where(x => x.IssueId.HasValue
                                && issueIds.Contains(x.IssueId.Value)
                                && x.PersonId != null
                                && x.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Observer)
                    .GroupBy(x => x.PersonId!.Value)
                    .Select(x => new
                    {
                        Key = x.Key,
                        IssueIds = x.Select(y => y.IssueId!.Value).ToList()
                    })
                    .ToDictionaryAsync(x => x.Key, x => x.IssueIds);
        }

        public async Task<Dictionary<Guid, List<Guid>>> GetAllIssuesGroupedByLastAssignedObserverPerson(List<Guid> issueIds)
        {
            // Keeps, for each issue, only the observer rows whose CreatedDate equals that issue's
            // latest observer CreatedDate, then groups them by person. Ties on the latest date
            // keep every tied observer.
            return await GetEntityRepository()
                .Where(x => x.IssueId.HasValue
                            && issueIds.Contains(x.IssueId.Value)
                            && x.PersonId != null
                            && x.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Observer
                             && x.CreatedDate == _context.IssueRelation.Where(r => r.IssueId == x.IssueId
                              && r.PersonId.HasValue
                              && r.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Observer).Max(r => r.CreatedDate))
                .GroupBy(x => x.PersonId!.Value)
                .Select(x => new
                {
                    Key = x.Key,
                    IssueIds = x.Select(y => y.IssueId!.Value).ToList()
                })
                .ToDictionaryAsync(x => x.Key, x => x.IssueIds);
        }

        public async Task<List<Domain.Entities.HelpDesk.IssueRelation>> GetAllObserverGroupssOfIssueAsNoTracking(List<Guid> issueIds)
        {
            // Returns observer-group links, matched by the user-group context code. Unlike the
            // person projections, this one also copies the row Id, so callers can address the
            // relation row itself. Other fields stay default.
            return await _context.IssueRelation.Where(x => x.IssueId.HasValue
                                                        && issueIds.Contains(x.IssueId.Value)
                                                        && x.UserGroupId != null
                                                        && x.IssueRelationContext.SystemCode == IssueUserGroupRelationContextCode.ObserverGroup)
                .OrderBy(x => x.CreatedDate)
                .Select(x => new Domain.Entities.HelpDesk.IssueRelation
                {
                    Id = x.Id,
                    UserGroupId = x.UserGroupId,
                    IssueId = x.IssueId,
                    CreatedDate = x.CreatedDate,
                })
                .AsNoTracking()
                .ToListAsync();
        }

        public async Task<List<Domain.Entities.HelpDesk.IssueRelation>> GetAllServiceCompaniesOfIssueAsNoTracking(List<Guid> issueIds)
        {
            // Returns organization links whose context SystemCode marks a service company, oldest
            // first. Only OrganizationId, IssueId and CreatedDate are filled.
            return await _context.IssueRelation.Where(x => x.IssueId.HasValue
                                                        && issueIds.Contains(x.IssueId.Value)
                                                        && x.OrganizationId != null
                                                        && x.IssueRelationContext.SystemCode == OrganizationRelationContextCode.ServiceCompany)
                .OrderBy(x => x.CreatedDate)
                .Select(x => new Domain.Entities.HelpDesk.IssueRelation
                {
                    OrganizationId = x.OrganizationId,
                    IssueId = x.IssueId,
                    CreatedDate = x.CreatedDate,
                })
                .AsNoTracking()
                .ToListAsync();
        }

        public async Task<Dictionary<Guid, List<Guid>>> GetAllIssuesGroupedByServiceCompany(List<Guid> issueIds)
        {
            // Maps each service-company organization to the ids of the batch issues it serves.
            // Keys are distinct because of the grouping.
            return await GetEntityRepository()
                    .Where(x => x.IssueId.HasValue
                                && issueIds.Contains(x.IssueId.Value)
                                && x.OrganizationId != null
                                && x.IssueRelationContext.SystemCode == OrganizationRelationContextCode.ServiceCompany)
                    .GroupBy(x => x.OrganizationId!.Value)
                    .Select(x => new
                    {
                        Key = x.Key,
                        IssueIds = x.Select(y => y.IssueId!.Value).ToList()
                    })
                    .ToDictionaryAsync(x => x.Key, x => x.IssueIds);
        }

        public async Task<Dictionary<Guid, List<Guid>>> GetAllIssuesGroupedByLastAssignedServiceCompany(List<Guid> issueIds)
        {
            // Keeps, per issue, only the service-company rows created at that issue's latest
            // service-company CreatedDate, then groups them by organization. Example: issue A
            // linked to O1 at t1 and O2 at t2, with t2 later, yields {O2: [A]}.
            return await GetEntityRepository()
                .Where(x => x.IssueId.HasValue
                            && issueIds.Contains(x.IssueId.Value)
                            && x.OrganizationId != null
                            && x.IssueRelationContext.SystemCode == OrganizationRelationContextCode.ServiceCompany
                            && x.CreatedDate == _context.IssueRelation.Where(r => r.IssueId == x.IssueId
                              && r.OrganizationId.HasValue
                              && r.IssueRelationContext.SystemCode == OrganizationRelationContextCode.ServiceCompany).Max(r => r.CreatedDate))
                .GroupBy(x => x.OrganizationId!.Value)
                .Select(x => new
                {
                    Key = x.Key,
                    IssueIds = x.Select(y => y.IssueId!.Value).ToList()
                })
                .ToDictionaryAsync(x => x.Key, x => x.IssueIds);
        }

        public async Task<List<Product>> GetAllProductsOfIssueAsNoTracking(Guid issueId)
        {
            // Selects the Product navigation of each product link of the issue, so the query
            // returns untracked product rows. The mapper then turns them into domain Product
            // objects. A product linked twice appears twice.
            return mapper.Map<List<Product>>(await _context.IssueRelation.Where(x => x.Product != null
                                                                  && x.IssueId == issueId)
                                                      .Select(x => x.Product)
                                                      .AsNoTracking()
                                                      .ToListAsync());
        }

        public async Task<List<Project>> GetAllProjectsOfIssueAsNoTracking(Guid issueId)
        {
            // Same approach as GetAllProductsOfIssueAsNoTracking, but selects the Project
            // navigation and maps the result to domain Project objects.
            return mapper.Map<List<Project>>(await _context.IssueRelation.Where(x => x.Project != null
                                                                  && x.IssueId == issueId)
                                                      .Select(x => x.Project)
                                                      .AsNoTracking()
                                                      .ToListAsync());
        }

        public async Task<List<Issue>> GetAllIssuesOfIssueAsNoTracking(Guid issueId)
        {
            // Returns the child issues: rows whose ParentIssueId is the given issue, projected to
            // their Issue navigation and mapped to domain Issue objects.
            return mapper.Map<List<Issue>>(await _context.IssueRelation.Where(x => x.Issue != null
                                                                  && x.ParentIssueId == issueId)
                                                      .Select(x => x.Issue)
                                                      .AsNoTracking()
                                                      .ToListAsync());
        }

        public async Task<List<Issue>> GetAllChildIssuesOfIssueAsNoTracking(Guid issueId)
        {
            // Same filter and projection as GetAllIssuesOfIssueAsNoTracking: the Issue of every
            // row that names the given issue as parent.
            return mapper.Map<List<Issue>>(await _context.IssueRelation.Where(x => x.Issue != null
                                                                  && x.ParentIssueId == issueId)
                                                      .Select(x => x.Issue)
                                                      .AsNoTracking()
                                                      .ToListAsync());
        }

        public async Task<List<Issue>> GetAllParentIssuesOfIssueAsNoTracking(Guid issueId)
        {
            // Takes the given issue's own rows that name a parent and projects their ParentIssue
            // navigation, mapped to domain Issue objects. The Issue != null test requires the
            // row's own issue navigation to exist.
            return mapper.Map<List<Issue>>(await _context.IssueRelation.Where(x => x.Issue != null
                                                                  && x.IssueId == issueId
                                                                  && x.ParentIssueId.HasValue)
                                                      .Select(x => x.ParentIssue)
                                                      .AsNoTracking()
                                                      .ToListAsync());
        }

        public Task<DataAccessResult<Domain.Entities.HelpDesk.IssueRelation>> GetIssueCostCenterRelation(Guid issueId, Guid costCenterId, Guid? contextId)
        {

            // Finds the exact cost-center link in one context. A null contextId matches only
            // context-free rows.
            return GetAllAsync(_context.IssueRelation.Where(x => x.IssueId == issueId
                                                            && x.CostCenterId == costCenterId
                                                            && x.IssueRelationContextId == contextId), new DataQuery());
        }

        public Task<DataAccessResult<Domain.Entities.HelpDesk.IssueRelation>> GetIssueDocumentRelation(Guid issueId, Guid documentId, Guid? contextId)
        {

            // Finds the exact document link in one context, with the same null-context rule as the
            // cost-center lookup.
            return GetAllAsync(_context.IssueRelation.Where(x => x.IssueId == issueId
                                                            && x.DocumentId == documentId
                                                            && x.IssueRelationContextId == contextId), new DataQuery());
        }

        public Task<DataAccessResult<Domain.Entities.HelpDesk.IssueRelation>> GetIssueDocumentRelations(Guid issueId)
        {

            // Returns every document link of the issue, in any context.
            return GetAllAsync(_context.IssueRelation.Where(x => x.IssueId == issueId
                                                            && x.DocumentId != null), new DataQuery());
        }

        /// <summary>
        /// Gets the issue cost center relations.
        /// </summary>
        /// <param name="issueId">The issue identifier.</param>
        /// <returns></returns>        
        public Task<DataAccessResult<Domain.Entities.HelpDesk.IssueRelation>> GetIssueCostCenterRelations(Guid issueId)
        {

            // Returns every cost-center link of the issue, in any context.
            return GetAllAsync(_context.IssueRelation.Where(x => x.IssueId == issueId
                                                            && x.CostCenterId != null), new DataQuery());
        }

        /// <summary>
        /// Gets the issue posts relations.
        /// </summary>
        /// <param name="issueId">The issue identifier.</param>
        /// <returns></returns>        
        public Task<DataAccessResult<Domain.Entities.HelpDesk.IssueRelation>> GetIssueKnowledgeBasePostRelations(Guid issueId)
        {

            // Returns the issue's rows that point at a knowledge base post, in any context.
            return GetAllAsync(_context.IssueRelation.Where(x => x.IssueId == issueId
                                                            && x.KnowledgeBasePostId.HasValue), new DataQuery());
        }

        /// <summary>
        /// Gets the issue products.
        /// </summary>
        /// <param name="issueId">The issue identifier.</param>
        /// <returns></returns>        
        public Task<DataAccessResult<Domain.Entities.HelpDesk.IssueRelation>> GetIssueProducts(Guid issueId)
        {
            // Returns the relation rows themselves, not the products, for every product link of
            // the issue. GetAllProductsOfIssueAsNoTracking returns the products instead.
            return GetAllAsync(_context.IssueRelation.Where(x => x.IssueId == issueId
                                                            && x.ProductId != null), new DataQuery());
        }

        /// <summary>
        /// Gets the issue projects.
        /// </summary>
        /// <param name="issueId">The issue identifier.</param>
        /// <returns></returns>        
        public Task<DataAccessResult<Domain.Entities.HelpDesk.IssueRelation>> GetIssueProjects(Guid issueId)
        {
            // Returns the relation rows for every project link of the issue.
            return GetAllAsync(_context.IssueRelation.Where(x => x.IssueId == issueId
                                                            && x.ProjectId != null), new DataQuery());
        }

        public Task<DataAccessResult<Domain.Entities.HelpDesk.IssueRelation>> GetIssueAssetsRelations(Guid issueId, DataQuery query = null)
        {
            // A caller-supplied DataQuery is passed through to GetAllAsync. When none is given, a
            // fresh empty DataQuery is used, so null is never forwarded.
            return GetAllAsync(_context.IssueRelation.Where(x => x.IssueId == issueId
                                                                 && x.AssetId != null), query ?? new DataQuery());
        }

        public Task<DataAccessResult<Domain.Entities.HelpDesk.IssueRelation>> GetIssueAssetRelation(Guid issueId, Guid assetId)
        {
            // Finds the link between the issue and one asset, with no context filter.
            return GetAllAsync(_context.IssueRelation.Where(x => x.IssueId == issueId
                                                                 && x.AssetId == assetId), new DataQuery());
        }

        public Task<DataAccessResult<Domain.Entities.HelpDesk.IssueRelation>> GetIssueConfigurationItemsRelations(Guid issueId, DataQuery query = null)
        {
            // Returns every configuration-item link of the issue. The query argument is optional,
            // with the same null fallback as GetIssueAssetsRelations.
            return GetAllAsync(_context.IssueRelation.Where(x => x.IssueId == issueId
                                                                 && x.ConfigurationItemId != null), query ?? new DataQuery());
        }

        public async Task<List<Domain.Entities.HelpDesk.IssueRelation>> GetIssueConfigurationItemsRelationsNotRejectedInPreviousApprovals(Guid issueId)
        {
            // This is the first of two round trips. It reads into memory the ids of issue
            // relations attached to this issue's approvals whose ApprovalResult is false, by
            // flattening each approval's IssueApprovalRelation collection. Approvals that are
            // pending (null result) or approved contribute nothing.
            var arleadyRejectedCi = await _context.IssueApproval
                .Include(x => x.IssueApprovalRelation)
                .Where(x => x.IssueId == issueId
                    && x.ApprovalResult != null
                    && x.ApprovalResult == false)
                .SelectMany(x => x.IssueApprovalRelation)
                .Select(x => x.IssueRelationId)
                .ToListAsync();

            // In the second round trip, the issue's configuration-item rows are loaded with those
            // ids excluded. The in-memory list becomes an SQL IN list, and an empty list excludes
            // nothing. Example: relations R1, R2 and R3, with R2 named by a rejected approval,
            // yield R1 and R3.
            var issueRelations = await _context.IssueRelation.Where(x => x.IssueId == issueId
                                                                 && x.ConfigurationItemId != null
                                                                 && !arleadyRejectedCi.Contains(x.Id)).ToListAsync();

            // The loaded rows are tracked by the context. The base class's MapEntityList turns
            // them into the domain list that is returned.
            return MapEntityList(issueRelations);
        }

        public Task<DataAccessResult<Domain.Entities.HelpDesk.IssueRelation>> GetApprovedIssueConfigurationItemsRelations(Guid issueId, DataQuery query = null)
        {
            // A configuration-item row qualifies when at least one of its approval links points to
            // an approval that is either undecided (no ApprovalResult) or approved with
            // ApprovedOrRejectedDate set. Rows with no approval links fail Any and are left out. A
            // row whose only approval is rejected is left out too.
            return GetAllAsync(_context.IssueRelation.Where(x => x.IssueId == issueId
                                                                 && x.ConfigurationItemId != null
                                                                 && x.IssueApprovalRelations.Any(x => !x.IssueApproval.ApprovalResult.HasValue
                                                                                            || (x.IssueApproval.ApprovalResult.Value
                                                                                                && x.IssueApproval.ApprovedOrRejectedDate.HasValue)
                                                                                            )
                                                                                            ), query ?? new DataQuery());
        }

        public Task<DataAccessResult<Domain.Entities.HelpDesk.IssueRelation>> GetIssueConfigurationItemsRelations(Guid issueId, Guid ciTypeId, DataQuery query = null)
        {
            // Keeps configuration-item links whose item has the given CI type, reached through the
            // ConfigurationItem navigation.
            return GetAllAsync(_context.IssueRelation.Where(x => x.IssueId == issueId
                                                                 && x.ConfigurationItemId != null
                                                                 && x.ConfigurationItem.CITypeId == ciTypeId), query ?? new DataQuery());
        }

        public Task<DataAccessResult<Domain.Entities.HelpDesk.IssueRelation>> GetApprovedIssueConfigurationItemsRelations(Guid issueId, List<Guid> ciTypeIds, DataQuery query = null)
        {
            // Combines a CI type filter over a list of type ids, translated to IN, with the
            // approval rule of the two-argument overload. An empty ciTypeIds matches nothing.
            return GetAllAsync(_context.IssueRelation.Where(x => x.IssueId == issueId
                                                                 && x.ConfigurationItemId != null
                                                                 && ciTypeIds.Contains(x.ConfigurationItem.CITypeId)
                                                                 && x.IssueApprovalRelations.Any(x => !x.IssueApproval.ApprovalResult.HasValue
                                                                                            || (x.IssueApproval.ApprovalResult.Value
                                                                                                && x.IssueApproval.ApprovedOrRejectedDate.HasValue)
                                                                                            )), query ?? new DataQuery());
        }

        public Task<DataAccessResult<Domain.Entities.HelpDesk.IssueRelation>> GetIssueAssetRelationsForAttributeWithAttributeValues(Guid issueId, Guid? attributeId)
        {
            // The DataQuery carries the name "AttributeValues" for GetAllAsync. A null attributeId
            // matches asset links that have no attribute.
            DataQuery query = new DataQuery().AddWith(nameof(IssueRelation.AttributeValues));

            return GetAllAsync(_context.IssueRelation
                .Where(x => x.IssueId == issueId
                        && x.AssetId.HasValue
                        && x.AttributeId == attributeId)
                , query);
        }

        public Task<DataAccessResult<Domain.Entities.HelpDesk.IssueRelation>> GetIssueConfigurationItemsRelationsForAttribute(Guid issueId, Guid? attributeId, DataQuery query = null)
        {
            // Keeps configuration-item links for one attribute. A null attributeId matches those
            // with no attribute.
            return GetAllAsync(_context.IssueRelation.Where(x => x.IssueId == issueId
                                                                 && x.ConfigurationItemId != null
                                                                 && x.AttributeId == attributeId), query ?? new DataQuery());
        }

        public Task<DataAccessResult<Domain.Entities.HelpDesk.IssueRelation>> GetIssueLocationStructureRelationsForAttributeWithAttributeValues(Guid issueId, Guid? attributeId)
        {
            // Keeps location-structure links for the given attribute, or those with no attribute
            // when attributeId is null. The DataQuery passed here is empty.
            return GetAllAsync(_context.IssueRelation
                .Where(x => x.IssueId == issueId
                        && x.LocationStructureId.HasValue
                        && x.AttributeId == attributeId)
                        , new DataQuery());
        }

        public Task<DataAccessResult<Domain.Entities.HelpDesk.IssueRelation>> GetIssueOrganizationalStructureRelationsForAttributeWithAttributeValues(Guid issueId, Guid? attributeId)
        {
            // Keeps organizational-structure links for the given attribute, with the same null
            // rule as the location-structure query. The DataQuery is empty.
            return GetAllAsync(_context.IssueRelation
                .Where(x => x.IssueId == issueId
                        && x.OrganizationalStructureId.HasValue
                        && x.AttributeId == attributeId)
                        , new DataQuery());
        }

        public Task<DataAccessResult<Domain.Entities.HelpDesk.IssueRelation>> GetIssueConfigurationItemsRelation(Guid issueId, Guid configurationItemId)
        {
            // Finds the link between the issue and one configuration item, in any context.
            return GetAllAsync(_context.IssueRelation.Where(x => x.IssueId == issueId
                                                                 && x.ConfigurationItemId == configurationItemId), new DataQuery());
        }

        public Task<DataAccessResult<Domain.Entities.HelpDesk.IssueRelation>> GetIssueOrganizationRelations(Guid issueId, Guid contextCode)
        {
            // Compares contextCode with the context's SystemCode, not with IssueRelationContextId,
            // so callers pass a role code rather than a context row id.
            return GetAllAsync(_context.IssueRelation.Where(x => x.IssueId == issueId
                                                                 && x.OrganizationId != null
                                                                 && x.IssueRelationContext.SystemCode == contextCode), new DataQuery());
        }

        public Task<DataAccessResult<Domain.Entities.HelpDesk.IssueRelation>> GetIssueOrganizationRelationsWithouthContext(Guid issueId)
        {
            // Returns organization links of the issue that have no relation context at all.
            return GetAllAsync(_context.IssueRelation.Where(x => x.IssueId == issueId
                                                                 && x.OrganizationId != null
                                                                 && x.IssueRelationContextId == null), new DataQuery());
        }

        public Task<DataAccessResult<Domain.Entities.HelpDesk.IssueRelation>> GetIssueOrganizationWithSystemCodeRelations(Guid issueId, Guid systemCodeId)
        {
            // Filters through two navigations, Organization and then OrganizationType. The role
            // therefore comes from the organization's type SystemCode, not from the relation's
            // context.
            return GetAllAsync(_context.IssueRelation.Where(x => x.IssueId == issueId
                                                                 && x.OrganizationId != null
                                                                 && x.Organization.OrganizationType.SystemCode == systemCodeId), new DataQuery());
        }

        /// <summary>
        /// Gets the issue contact relation.
        /// </summary>
        /// <param name="issueId">The issue identifier.</param>
        /// <param name="contactId">The contact identifier.</param>
        /// <param name="contextId"></param>
        /// <returns></returns>        
        public Task<DataAccessResult<Domain.Entities.HelpDesk.IssueRelation>> GetIssueContactRelation(Guid issueId, Guid contactId, Guid? contextId)
        {
            // Finds the exact contact link in one context. A null contextId matches context-free
            // rows only.
            return GetAllAsync(_context.IssueRelation.Where(x => x.IssueId == issueId
                                                                 && x.ContactId == contactId
                                                                 && x.IssueRelationContextId == contextId), new DataQuery());
        }

        public Task<DataAccessResult<Domain.Entities.HelpDesk.IssueRelation>> GetIssueContactRelationsByRelationContextCode(Guid issueId, Guid? relationContextCode)
        {
            // Matches by the context's SystemCode and tests the Contact navigation rather than
            // ContactId. Include loads Contact, so each row comes back with its contact record;
            // the context is not included.
            return GetAllAsync(_context.IssueRelation
                .Where(x => x.IssueId == issueId
                            && x.Contact != null
                            && x.IssueRelationContext.SystemCode == relationContextCode)
                .Include(x => x.Contact), new DataQuery());
        }

        /// <summary>
        /// Gets the issue organization relation.
        /// </summary>
        /// <param name="issueId">The issue identifier.</param>
        /// <param name="organizationId">The organization identifier.</param>
        /// <param name="contextId"></param>
        /// <returns></returns>        
        public Task<DataAccessResult<Domain.Entities.HelpDesk.IssueRelation>> GetIssueOrganizationRelation(Guid issueId, Guid organizationId, Guid? contextId)
        {
            return GetAllAsync(_context.IssueRelation
                .Where(x => x.IssueId == issueId
                        && x.OrganizationId == organizationId
                        && x.IssueRelationContextId == contextId)
                .Include(x => x.IssueRelationContext)

                , new DataQuery());
        }

        public Task<DataAccessResult<Domain.Entities.HelpDesk.IssueRelation>> GetAllDocumentRelation(Guid documentId)
        {
            // Spans every issue: it returns all relation rows, in any context, that point at one
            // document.
            return GetAllAsync(_context.IssueRelation.Where(x => x.DocumentId == documentId), new DataQuery());
        }

        public Task<List<Guid>> GetConfigurationItemIdsWithDictionaryReferenceAttributeValue(Guid issueId, Guid attributeId, Guid v, Guid? ciTypeId = null)
        {
            // Collects the configuration-item ids of the issue whose link carries an attribute
            // value with definition attributeId and dictionary value v. The query stays composable
            // until ToListAsync, so the optional type filter below is added to the same SQL.
            var query = _context.IssueRelation
                .Where(x => x.IssueId == issueId
                            && x.ConfigurationItemId != null
                            && x.AttributeValues.Any(x =>
                            x.DefinitionId == attributeId
                             && x.DictionaryValueId == v));
            if (ciTypeId.HasValue)
            {
                // When ciTypeId is null, this filter is skipped and items of every type qualify.
                query = query.Where(x => x.ConfigurationItem.CITypeId == ciTypeId.Value);
            }

            // ConfigurationItemId is always set here, because the first Where requires it. An item
            // linked through more than one matching row appears more than once.
            return query.Select(x => x.ConfigurationItemId.Value).ToListAsync();
        }
        #endregion

        #region -- Other Common methods --
        /// <summary>
        /// Exists the issue parent relation.
        /// </summary>
        /// <param name="issueId">The issue identifier.</param>
        /// <param name="parentIssueId">The parent issue identifier.</param>
        /// <param name="contextId">The context identifier.</param>
        /// <returns></returns>
        public bool ExistsIssueParentRelation(Guid issueId, Guid parentIssueId, Guid? contextId)
        {
            // Synchronous: Any runs the EXISTS query at once and blocks the calling thread. It
            // takes the same three keys as GetIssueParentRelation, so a null contextId tests for a
            // context-free link.
            return _context.IssueRelation.Any(x => x.IssueId == issueId
                                                   && x.ParentIssueId == parentIssueId
                                                   && x.IssueRelationContextId == contextId);
        }

        /// <summary>
        /// Exists the issue person relation.
        /// </summary>
        /// <param name="issueId">The issue identifier.</param>
        /// <param name="personId">The person identifier.</param>
        /// <param name="contextId"></param>
        /// <returns></returns>
        public bool ExistsIssuePersonRelation(Guid issueId, Guid personId, Guid? contextId)
        {
            // Synchronous existence test on issue, person and context. A null contextId asks about
            // context-free person links only.
            return _context.IssueRelation.Any(x => x.IssueId == issueId
                                                   && x.PersonId == personId
                                                   && x.IssueRelationContextId == contextId);
        }

        /// <summary>
        /// Exists the issue cost center relation.
        /// </summary>
        /// <param name="issueId">The issue identifier.</param>
        /// <param name="costCenterId">The cost center identifier.</param>
        /// <param name="contextId">The context identifier.</param>
        /// <returns></returns>
        public bool ExistsIssueCostCenterRelation(Guid issueId, Guid costCenterId, Guid? contextId)
        {
            // Synchronous existence test for a cost-center link in the given context, with the
            // same null-context rule.
            return _context.IssueRelation.Any(x => x.IssueId == issueId
                                                   && x.CostCenterId == costCenterId
                                                   && x.IssueRelationContextId == contextId);
        }

        /// <summary>
        /// Exists the issue document relation.
        /// </summary>
        /// <param name="issueId">The issue identifier.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="contextId">The context identifier.</param>
        /// <returns></returns>
        public bool ExistsIssueDocumentRelation(Guid issueId, Guid documentId, Guid? contextId)
        {
            // Synchronous existence test for a document link in the given context.
            return _context.IssueRelation.Any(x => x.IssueId == issueId
                                                   && x.DocumentId == documentId
                                                   && x.IssueRelationContextId == contextId);
        }

        public bool ExistsIssueAssetRelation(Guid issueId, Guid assetId)
        {
            // Synchronous test that ignores the context: any link between the issue and the asset
            // counts.
            return _context.IssueRelation.Any(x => x.IssueId == issueId
                                                   && x.AssetId == assetId);
        }

        public Task<bool> ExistsIssueObserverGroupRelation(Guid issueId, Guid observerGroupId)
        {
            // Async check that matches the observer-group role through SystemCode. A link to the
            // same group in another context does not count.
            return _context.IssueRelation.AnyAsync(x => x.IssueId == issueId
                                                   && x.UserGroupId == observerGroupId
                                                   && x.IssueRelationContext.SystemCode == IssueUserGroupRelationContextCode.ObserverGroup);
        }

        public Task<bool> ExistsIssueConfigurationItemRelation(Guid issueId, Guid configurationItemId, Guid? contextId = null)
        {
            // contextId defaults to null, so a call with two arguments asks only about
            // context-free links, not about links in any context.
            return _context.IssueRelation.AnyAsync(x => x.IssueId == issueId
                                                        && x.ConfigurationItemId == configurationItemId
                                                        && x.IssueRelationContextId == contextId);
        }

        public Task<bool> ExistsIssueContactRelation(Guid issueId, Guid contactId, Guid? contextId)
        {
            // Async existence test on issue, contact and context. A null contextId matches
            // context-free links only.
            return _context.IssueRelation.AnyAsync(x => x.IssueId == issueId
                                                        && x.ContactId == contactId
                                                        && x.IssueRelationContextId == contextId);
        }

        public Task<bool> ExistsIssueOrganizationRelation(Guid issueId, Guid organizationId, Guid? contextId = null)
        {
            // Same default-null context rule as ExistsIssueConfigurationItemRelation, applied to
            // organization links.
            return _context.IssueRelation.AnyAsync(x => x.IssueId == issueId
                                                        && x.OrganizationId == organizationId
                                                        && x.IssueRelationContextId == contextId);
        }

        public Task<DataAccessResult<Domain.Entities.HelpDesk.IssueRelation>> GetIssueFileAttachmentRelation(Guid issueId, Guid fileAttachmentId)
        {
            // Finds the link between the issue and one file attachment, in any context.
            return GetAllAsync(_context.IssueRelation.Where(x => x.IssueId == issueId
                                                                            && x.FileAttachmentId == fileAttachmentId), new DataQuery());
        }

        public Task<DataAccessResult<Domain.Entities.HelpDesk.IssueRelation>> GetIssueFileAttachmentRelations(Guid issueId)
        {
            // Returns every file-attachment link of the issue.
            return GetAllAsync(_context.IssueRelation.Where(x => x.IssueId == issueId
                                                                            && x.FileAttachmentId != null), new DataQuery());
        }

        public async Task<Guid?> GetIssueFileAttachmentRelationId(Guid issueId, Guid fileAttachmentId)
        {
            // Reads only the Id of the first matching row. With no OrderBy, the database decides
            // which row comes first among several matches.
            var id = await _context.IssueRelation.Where(x => x.IssueId == issueId
                                                                            && x.FileAttachmentId == fileAttachmentId).Select(x => x.Id).FirstOrDefaultAsync();
            // FirstOrDefaultAsync yields default(Guid) when no row matches, and that value is
            // turned into null, so callers get null when there is no link.
            return (id != default(Guid)) ? id : null;
        }

        public async Task<bool> ExistsAnyAssignee(Guid issueId)
        {
            // Returns true once the issue has at least one person linked in the assignee role.
            // Person links in other roles do not count.
            return await _context.IssueRelation.AnyAsync(x => x.IssueId == issueId
                                                         && x.PersonId.HasValue
                                                         && x.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Assignee);

        }

        public async Task<bool> ExistsAnyOpenChildIssue(Guid issueId)
        {
            // Looks at child links, where ParentIssueId is the given issue. A child counts as open
            // only when its Issue has neither ClosedDate nor RemovedDate, so removed children are
            // ignored even if they were never closed.
            return await _context.IssueRelation.AnyAsync(x => x.ParentIssueId == issueId
                                                         && x.Issue != null
                                                         && !x.Issue.ClosedDate.HasValue
                                                         && !x.Issue.RemovedDate.HasValue);

        }

        #endregion 

        public async Task<int> UpdateAssetRelationAttributeId(Guid attributeId)
        {
            // ExecuteUpdateAsync sends one UPDATE straight to the database, bypassing the change
            // tracker, and returns the number of rows changed. It sets attributeId on every asset
            // link in the table, across all issues, that still has no attribute. Rows that already
            // carry an attribute are untouched, so a second call changes nothing.
            return await _context.IssueRelation.Where(x => x.AssetId != null && x.AttributeId == null)
                              .ExecuteUpdateAsync(x => x.SetProperty(x => x.AttributeId, attributeId));
        }

        public async Task RemoveRelationProjectsByIdAsync(Guid projectId)
        {
            // Converts the EF query to a LinqToDB query and issues a set-based DELETE of every
            // relation row, across all issues, that points at the project. Rows are not loaded
            // first, and no SaveChanges call is involved.
            await LinqToDB.LinqExtensions.DeleteAsync(LinqToDB.EntityFrameworkCore.LinqToDBForEFTools.ToLinqToDB(_context.IssueRelation.Where(x => x.ProjectId == projectId)));
        }
    }
}
