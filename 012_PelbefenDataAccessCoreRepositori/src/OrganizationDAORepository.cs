/*
 * Reads organizations through the inherited generic CRUD repository, filtered by their links to
 * documents, issues, assets and cost centers, by organization type code, and by the caller's
 * access levels. Most methods build an IQueryable over OrganizationEF and pass it with a DataQuery
 * to the base GetAllAsync, which returns a DataAccessResult of Organization. Methods that create a
 * new DataQuery take no query options from the caller. The two structure methods instead project
 * straight to OrganizationListDto and set the total count themselves. Access filtering comes from
 * OrganizationAccessibleSpecification, turned into an expression and added as one more Where.
 */
using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Specifications.Organizations;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Core.Organization;
using System.Linq.Dynamic.Core;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class OrganizationDAORepository(EntityContext context, IMapper mapper) : CRUDDAORepository<Organization, OrganizationEF>(context, mapper)
    {
        #region ATTRIBUTES

        public const string COST_CENTERS_FORMATTTED_ATTRIBUTE_NAME = "CostCentersFormatted";
        public const string CONTACTS_NAME_ATTRIBUTE_NAME = "ContactsName";
        public const string CONTACTS_EMAIL_ATTRIBUTE_NAME = "ContactsEmail";
        public const string CONTACTS_PHONE_ATTRIBUTE_NAME = "ContactsPhone";
        public const string CONTACTS_ADDRESS_ATTRIBUTE_NAME = "ContactsAddress";
        public const string SLA_CONTRACTS_FORMATTED = "SLAContractsFormatter";

        #endregion ATTRIBUTES

        /// <summary>
        /// Gives the base repository the Organization DbSet that its generic operations read and
        /// write.
        /// </summary>
        protected override DbSet<OrganizationEF> GetEntityRepository()
        {
            return _context.Organization;
        }

        public Task<DataAccessResult<Organization>> GetAllAssociatedWithDocument(Guid documentId, DataQuery dataQuery)
        {
            // An organization matches when any of its document relations points at documentId,
            // whatever the relation context is. The overload below also requires the context's
            // system code to equal relationTypeCode.
            return GetAllAsync(_context.Organization.Where(x => x.DocumentRelation.Any(y => y.DocumentId == documentId)), dataQuery);
        }

        public Task<DataAccessResult<Organization>> GetAllAssociatedWithDocument(Guid documentId, Guid relationTypeCode, DataQuery dataQuery)
        {
            return GetAllAsync(_context.Organization.Where(x => x.DocumentRelation.Any(y => y.DocumentId == documentId && y.DocumentRelationContext.SystemCode == relationTypeCode)), dataQuery);
        }

        public async Task<DataAccessResult<Organization>> GetAllAssociatedWithIssue(Guid issueId, Guid contextId)
        {
            // The query starts from issue relation rows rather than from organizations. Results
            // come out oldest link first, one row per matching relation, so an organization linked
            // twice in the same context appears twice. The string Include asks for each
            // organization's type to be loaded as well.
            var avenue = _context.IssueRelation.Where(x => x.IssueId == issueId &&
            x.OrganizationId.HasValue
            && x.IssueRelationContext.SystemCode == contextId
            ).OrderBy(x => x.CreatedDate).Include("Organization.OrganizationType").Select(x => x.Organization);
            return await GetAllAsync(avenue, new DataQuery());
        }

        public async Task<DataAccessResult<Organization>> GetAllAssociatedServiceCompaniesWithIssue(Guid issueId)
        {
            // This has the same relation-driven shape as the method above, with no filter on
            // relation context. It keeps only organizations whose type code is Subcontractor.
            // AsNoTracking keeps the returned entities out of the change tracker.
            var avenue = _context.IssueRelation.Where(x => x.IssueId == issueId && x.OrganizationId.HasValue
             && x.Organization.OrganizationType.SystemCode == OrganizationTypeCode.Subcontractor
            ).OrderBy(x => x.CreatedDate).Select(x => x.Organization).AsNoTracking();
            return await GetAllAsync(avenue, new DataQuery());
        }

        public Task<DataAccessResult<Organization>> GetAllAsNoTrackingWithSystemCode(Guid systemCodeId)
        {
            return GetAllAsync(_context.Organization.Where(x => x.OrganizationType.SystemCode == systemCodeId).AsNoTracking(), new DataQuery());
        }

        public Task<DataAccessResult<Organization>> GetAllAsNoTrackingAsync()
        {
            return GetAllAsync(_context.Organization.AsNoTracking(), new DataQuery());
        }

        public async Task<Dictionary<Guid, string>> GetOrganizationIdMailsMaskDictionary()
        {
            // Only organizations with a non-blank member email mask are included. Each one maps
            // from its Id to its mask.
            return await _context.Organization.Where(x => !string.IsNullOrWhiteSpace(x.MemberEmailMask)).ToDictionaryAsync(x => x.Id, x => x.MemberEmailMask);
        }

        public Task<DataAccessResult<Organization>> GetAllWithSystemCode(Guid systemCodeId, Guid? costCenterId, List<OrganizationDataAccessLevel> accessLevels, DataQuery dataQuery)
        {
            IQueryable<OrganizationEF> query;
            
            // Apply cost center filtering if provided
            if (costCenterId.HasValue)
            {
                // costCenterId.Value is read only in this branch, after HasValue has been checked.
                // For example, an organization linked to cost centers A and B matches when
                // costCenterId is A.
                query = _context.Organization.Where(x => x.OrganizationType.SystemCode == systemCodeId && 
                    x.OrganizationRelationOrganization.Any(c => c.CostCenterId == costCenterId.Value));
            }
            else
            {
                query = _context.Organization.Where(x => x.OrganizationType.SystemCode == systemCodeId);
            }
            
            // Apply access level filtering if provided
            if (accessLevels != null)
            {
                var accessSpec = new OrganizationAccessibleSpecification(accessLevels).ToExpression();
                query = query.Where(accessSpec);
            }
            
            return GetAllAsync(query, dataQuery);
        }

        public Task<DataAccessResult<Organization>> GetAllAssociatedWithAsset(Guid assetId, Guid? context, DataQuery dataQuery)
        {
            // The asset link is checked through the AssetRelation set by matching OrganizationId
            // against the organization's Id. The nullable context is compared directly with the
            // relation context's system code, with no separate null branch.
            return GetAllAsync(_context.Organization.Where(x => _context.AssetRelation.Any(y => y.OrganizationId == x.Id && y.AssetId == assetId && y.AssetRelationContext.SystemCode == context)), dataQuery);
        }

        public Task<DataAccessResult<Organization>> GetAllAssociatedWithCostCenter(Guid costCenterId, List<OrganizationDataAccessLevel> accessLevels, DataQuery dataQuery)
        {
            // Unlike GetAllWithSystemCode, this method always applies the access specification.
            // Whatever list is passed, null included, goes straight to
            // OrganizationAccessibleSpecification.
            return GetAllAsync(_context.Organization.Where(x => x.OrganizationRelationOrganization.Any(c => c.CostCenterId == costCenterId)).Where(new OrganizationAccessibleSpecification(accessLevels).ToExpression()), dataQuery);
        }

        public async Task<DataAccessResult<OrganizationListDto>> GetAllWithOrganizationalStructure(DataQuery dataQuery, List<OrganizationDataAccessLevel> accessLevels)
        {
            // The null check and Count() > 0 together keep only organizations that have at least
            // one organizational structure entry.
            var query = _context.Organization.Where(x => x.OrganizationalStructure != null && x.OrganizationalStructure.Count() > 0);
            // Apply access level filtering if provided
            if (accessLevels != null)
            {
                var accessSpec = new OrganizationAccessibleSpecification(accessLevels).ToExpression();
                query = query.Where(accessSpec);
            }
            // Only Id and Name are projected, so no full Organization entity is built or mapped
            // for this list.
            var data = await query.Select(x => new OrganizationListDto
            {
                Id = x.Id,
                Name = x.Name,
            }).ToListAsync();
            var _result = new DataAccessResult<OrganizationListDto>(data);
            // The count runs as a second database query with the same filter as the data query
            // above.
            _result.SetTotalCount(await query.CountAsync());
            return _result;
        }

        public async Task<DataAccessResult<OrganizationListDto>> GetAllWithLocationStructure(DataQuery dataQuery, List<OrganizationDataAccessLevel> accessLevels)
        {
            // This mirrors GetAllWithOrganizationalStructure but keys on location structure
            // entries instead.
            var query = _context.Organization.Where(x => x.LocationStructure != null && x.LocationStructure.Count() > 0);
            // Apply access level filtering if provided
            if (accessLevels != null)
            {
                var accessSpec = new OrganizationAccessibleSpecification(accessLevels).ToExpression();
                query = query.Where(accessSpec);
            }
            var data = await query.Select(x => new OrganizationListDto
            {
                Id = x.Id,
                Name = x.Name,
            }).ToListAsync();
            var _result = new DataAccessResult<OrganizationListDto>(data);
            _result.SetTotalCount(await query.CountAsync());
            return _result;
        }

        public async Task<List<Guid>> GetAttributeDictionaryValueIds(Guid attributeId, Guid organizationId)
        {
            // Returns the dictionary value ids stored for one attribute definition on one
            // organization, skipping rows without a value. A multi-valued attribute yields one id
            // per row.
            return await _context.OrganizationAttributeValue.Include("Definition").Where(x => x.ParentId == organizationId && x.DefinitionId == attributeId && x.DictionaryValueId.HasValue).Select(x => x.DictionaryValueId.Value).ToListAsync();
        }

        public async Task<List<string?>> GetAttributeStringValues(Guid attributeId, Guid organizationId)
        {
            // Same lookup as above but for string values, skipping null and empty strings.
            // Whitespace-only strings are still returned.
            return await _context.OrganizationAttributeValue.Include("Definition").Where(x => x.ParentId == organizationId && x.DefinitionId == attributeId && !string.IsNullOrEmpty(x.StringValue)).Select(x => x.StringValue).ToListAsync();
        }
    }
}
