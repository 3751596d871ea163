/*
 * Reads and writes documents through Entity Framework, using AutoMapper to convert between the
 * domain Document and the DocumentEF row. Add and edit methods only stage changes in the shared
 * EntityContext and never save them. Every list query except the styles base query drops
 * soft-deleted rows (RemovedDate set) and narrows by a relation table. Most list queries then pass
 * the IQueryable to the base GetAllAsync together with the caller's DataQuery.
 * CreateBaseQueryForAllGet layers custom filters, an optional type filter, an optional access
 * specification and attribute filter handlers before the DataQuery is applied.
 */
using AutoMapper;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Shared;
using Pelbefen.Domain.Specifications.ConfigurationItems;
using Pelbefen.Utilities.DataQueries;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Pelbefen.Domain.Entities.Core.Documents;
using System.Text.Json;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class DocumentDAORepository : CRUDDAORepository<Document, DocumentEF>
    {
        private const string SENDER_NAME_ATTRIBUTE_NAME = "SenderName";
        private const string RECIPIENT_NAME_ATTRIBUTE_NAME = "RecipientName";
        private const string SENDER_ORGANIZATIOON_NAME_ATTRIBUTE_NAME = "SenderOrganizationName";
        private const string RECIPIENT_ORGANIZATIOON_NAME_ATTRIBUTE_NAME = "RecipientOrganizationName";
        private const string ISSUES_FORMATTED_ATTRIBUTE_NAME = "IssuesNumbersFormatted";
        private const string COSTCENTERS_FORMATTED_ATTRIBUTE_NAME = "CostCentersFormatted";
        public const string COST_CENTERS_ATTRIUBUTE_NAME = "CostCenters";
        public const string HORIZON_FILTER = "HorizonFilter";
        public const string ATTRIBUTES = "Attributes";
        public const string SLADEFINITION = "SLADefinition";


        public DocumentDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// The base CRUD methods reach the Document table through this set, so changing it
        /// redirects every inherited query.
        /// </summary>
        protected override DbSet<DocumentEF> GetEntityRepository() => _context.Document;

        /// <summary>
        /// Entities loaded here are not tracked, so changing them and saving the context does not
        /// persist anything. The empty DataQuery adds no caller filters.
        /// </summary>
        public Task<DataAccessResult<Document>> GetAsNoTrackingAsync(Guid id)
            => base.GetAsync(GetEntityRepository().AsNoTracking(), id, new DataQuery());

        public async Task<Guid?> GetFirstId()
        {
            // The query has no ordering, so the database picks which id comes first. An empty
            // table yields default(Guid), which the next line turns into null.
            Guid id = await _context.Document.Select(x => x.Id).FirstOrDefaultAsync();

            return id != default(Guid) ? id : null;
        }

            public DbSet<DocumentEF> EFContext => _context.Document;

        /// <summary>
        /// Only stages the insert in the context, because SaveChanges is not called here. A
        /// SenderId or RecipientId equal to Guid.Empty is stored as null.
        /// </summary>
        public override Task AddAsync(Document dao)
        {
            var efDao = mapper.Map<DocumentEF>(dao);
            if (efDao.SenderId == Guid.Empty)
                efDao.SenderId = null;
            if (efDao.RecipientId == Guid.Empty)
                efDao.RecipientId = null;
           
            return GetEntityRepository().AddAsync(efDao).AsTask();
        }

        /// <summary>
        /// FindAsync returns the tracked row, so the mapped changes are written when the context
        /// saves. A row with dao.Id must exist. The Guid.Empty-to-null step runs after the mapping,
        /// because the mapping overwrites both ids.
        /// </summary>
        public override async Task EditAsync(Document dao)
        {
            var efDao = await GetEntityRepository().FindAsync(dao.Id);
            await MapOntoTrackedAsync(efDao, () => mapper.Map(dao, efDao));
            if (efDao.SenderId == Guid.Empty)
                efDao.SenderId = null;
            if (efDao.RecipientId == Guid.Empty)
                efDao.RecipientId = null;
        }

        /// <summary>
        /// Changes the tracked row in place, and it is saved with the context. The document id must
        /// exist.
        /// </summary>
        public async Task EditDocumentColor(Guid documentId, String color)
        {
            var efDao = await GetEntityRepository().FindAsync(documentId);
            efDao.Color = color;
        }
        public async Task EditDocumentStatus(Guid documentId, Guid statusId)
        {
            var efDao = await GetEntityRepository().FindAsync(documentId);
            efDao.DocumentStatusId = statusId;
        }

        [Obsolete]
        public Task<DataAccessResult<Document>> GetAllAssociatedWithContractingOrganizationIdAsync(DataQuery dataQuery)
        {
            // Keeps live documents whose ContractingOrganizationId has any value, whatever that
            // value is.
            return GetAllAsync(_context.Document.Where(x => !x.RemovedDate.HasValue && x.ContractingOrganizationId.HasValue), dataQuery);
        }

        public Task<DataAccessResult<Document>> GetAllAssociatedWithDocumentAsync(Guid parentId, DataQuery dataQuery)
        {
            // Matches documents that have a relation row pointing at parentId as ParentDocumentId,
            // newest DateOfWriting first.
            return GetAllAsync(_context.Document
                .Where(x => !x.RemovedDate.HasValue && x.DocumentRelationDocument.Any(y => y.ParentDocumentId == parentId))
                .OrderByDescending(x => x.DateOfWriting), dataQuery);
        }
        public Task<DataAccessResult<Document>> GetAllAssociatedWithIssuesAsync (List<Guid> documentIds, DataQuery dataQuery)
        {
            // Compares the relation rows' own Id against documentIds, not the document ids. An
            // empty list matches nothing.
            return GetAllAsync(
                _context.Document.Where(
                    x => !x.RemovedDate.HasValue && x.DocumentRelationDocument.Any(y => documentIds.Contains(y.Id))
                ).OrderByDescending(x => x.DateOfWriting), 
                dataQuery);
        }
        
        public Task<DataAccessResult<Document>> GetAllAssociatedWithIssueAsync(Guid issueId, DataQuery dataQuery)
        {
            return GetAllAsync(
                _context.Document.Where(
                    x => !x.RemovedDate.HasValue && x.IssueRelation.Any(y => y.IssueId == issueId)
                ).OrderByDescending(x => x.DateOfWriting),
                dataQuery);
        }

        public Task<DataAccessResult<Document>> GetAllAssociatedWithAssetAsync(Guid assetId, DataQuery dataQuery)
        {
            return GetAllAsync(
                _context.Document.Where(
                    x => !x.RemovedDate.HasValue && x.AssetRelation.Any(y => y.AssetId == assetId)
                ).OrderByDescending(x => x.DateOfWriting),
                dataQuery);
        }

        public Task<DataAccessResult<Document>> GetAllAssociatedWithOrganizationAsync(Guid organizationId, DataQuery dataQuery)
        {
            // Goes through the OrganizationRelation table, where SLAContractId holds the document
            // id. Unlike its sibling queries, it adds no DateOfWriting ordering.
            return GetAllAsync(
                _context.Document.Where(
                    x => !x.RemovedDate.HasValue && _context.OrganizationRelation.Any(
                        r => r.SLAContractId == x.Id
                        && r.OrganizationId == organizationId)
                    ),
                dataQuery);
        }
        public Task<DataAccessResult<Document>> GetAllAssociatedWithPersonAsync(Guid personId, DataQuery dataQuery)
        {
            return GetAllAsync(
                _context.Document.Where(
                    x => !x.RemovedDate.HasValue && x.DocumentRelationDocument.Any(y => y.PersonId == personId)
                ).OrderByDescending(x => x.DateOfWriting),
                dataQuery);
        }

        public async Task<DataAccessResult<Document>> GetOrganizationSLAConctracts(Guid organizationId, SLADefinitionAction slaAction)
        {
            // A fresh DataQuery means nothing from the caller's query shapes the result.
            DataQuery dataQuery = new DataQuery();
            // A document matches through a relation row to an SLA definition with the given action.
            // The base query also drops soft-deleted documents and applies the user-defined
            // attribute filter and sort handlers before this filter runs.
            IQueryable<DocumentEF> query = (await CreateBaseQueryForAllGet(dataQuery)).Where(x => x.DocumentRelationDocument.Any(r => r.SLADefinitionId != null && r.SLADefinition.SLAAction == slaAction) && x.RecipientOrganizationId == organizationId);
            // Runs the query and loads every match into memory.
            List<DocumentEF> entities = await query.ToListAsync();

            var result = new DataAccessResult<Document>(mapper.Map<List<Document>>(entities));
            // The total count is simply the number of rows loaded.
            result.SetTotalCount(entities.Count);
            return result;
        }

        /// <summary>
        /// Matches are limited to live documents whose Id is in ids, and an empty list returns
        /// nothing. Paging and sorting from dataQuery are left to the base GetAllAsync.
        /// </summary>
        public async Task<DataAccessResult<Document>> GetAllAsync(List<Guid> ids, DataQuery dataQuery)
        {
            IQueryable<DocumentEF> query = GetEntityRepository();
            query = query.Where(x => !x.RemovedDate.HasValue);
            query = query.Where(x => ids.Contains(x.Id));
            query = ApplyWith(query, dataQuery);
            return await base.GetAllAsync(query, dataQuery);
        }

        public async Task<DataAccessResult<Document>> GetAllForAssetUsedByAsync(List<Guid> ids, Guid usedById, DataQuery dataQuery)
        {
            // SingleOrDefaultAsync throws if two types share a name and yields default(Guid) if
            // none does. The names must match the stored type names exactly, as written.
            var sloDocumentTypeId = await _context.DocumentType.Where(x => x.Name == "Service Level Agreement").Select(x => x.Id).SingleOrDefaultAsync();
            var maintenanceDocumentTypeId = await _context.DocumentType.Where(x => x.Name == "Maintabance Agreement").Select(x => x.Id).SingleOrDefaultAsync();
            var docTypeIds = new List<Guid> { sloDocumentTypeId, maintenanceDocumentTypeId };

            IQueryable<DocumentEF> query = GetEntityRepository();
            // Keeps documents whose RecipientOrganizationId is the using organization and that
            // link to at least one of the given assets. The relation's AssetId must be set before
            // it is compared with ids.
            query = query.Where(x => !x.RemovedDate.HasValue
                && x.RecipientOrganizationId == usedById
                && docTypeIds.Contains(x.DocumentTypeId)
                && x.AssetRelation.Any(
                        y => y.AssetId != null && ids.Contains(y.AssetId.Value)
                    )
                );
            query = ApplyWith(query, dataQuery);
            return await base.GetAllAsync(query, dataQuery);
        }

        public async Task<DataAccessResult<Document>> GetAllForAssetManagedByAsync(List<Guid> ids, Guid managedById, DataQuery dataQuery)
        {
            var sloDocumentTypeId = await _context.DocumentType.Where(x => x.Name == "Service Level Agreement").Select(x => x.Id).SingleOrDefaultAsync();
            var maintenanceDocumentTypeId = await _context.DocumentType.Where(x => x.Name == "Maintabance Agreement").Select(x => x.Id).SingleOrDefaultAsync();
            var docTypeIds = new List<Guid> { sloDocumentTypeId, maintenanceDocumentTypeId };

            IQueryable<DocumentEF> query = GetEntityRepository();
            // Mirrors GetAllForAssetUsedByAsync, except that the organization is matched on
            // SenderId instead of on the recipient.
            query = query.Where(x => !x.RemovedDate.HasValue
                && x.SenderId == managedById
                && docTypeIds.Contains(x.DocumentTypeId)
                && x.AssetRelation.Any(
                        y => y.AssetId != null && ids.Contains(y.AssetId.Value)
                    )
                );
            query = ApplyWith(query, dataQuery);
            return await base.GetAllAsync(query, dataQuery);
        }

        /// <summary>
        /// accessLevels of null skips access filtering entirely. An empty list still applies
        /// DocumentAccessibleSpecification. documentTypeId of null keeps every type.
        /// </summary>
        private async Task<IQueryable<DocumentEF>> CreateBaseQueryForAllGet(DataQuery dataQuery, Guid? documentTypeId = null, List<DocumentDataAccessLevel> accessLevels = null)
        {
            // These definitions feed the attribute filter and sort handlers registered below.
            List<AttributeDefinitionEF> issueAttributeDefinitions = await _context.AttributeDefinition.Where(x => x.Module == 5).ToListAsync();

            IQueryable<DocumentEF> query = GetEntityRepository();

            query = ApplyWith(query, dataQuery);

            // Custom data filters are applied before the removed-date filter. Both are Where
            // clauses, so their order does not change which rows remain.
            query = ApplyCustomFilters(query, dataQuery.GetDataFilters(), null);

            query = query.Where(x => !x.RemovedDate.HasValue);

            if (documentTypeId.HasValue)
            {
                query = query.Where(x => x.DocumentTypeId == documentTypeId);
            }

            if (accessLevels != null)
            {
                Expression<Func<DocumentEF, bool>> specification = new DocumentAccessibleSpecification(accessLevels).ToExpression();
                query = query.Where(specification);
            }

            // The builder gets only dataQuery.DataSourceRequest, not the query. It therefore runs
            // before ApplyDataQuery, so any effect it has on the request is in place when that
            // request is read.
            DataFilterBuilder<DocumentEF> dataFilterBuilder = new DataFilterBuilder<DocumentEF>()
                .AddHorizonAttribiutesFilterHandlers<DocumentEF>()
                .AddAttributesFilterAndSortHandlers<DocumentEF>(issueAttributeDefinitions);
            ApplyDataSourceRequestFilter(dataFilterBuilder);
            ApplyDataSourceRequestSort(dataFilterBuilder);
            ApplyHorizonFilter(dataFilterBuilder);
            dataFilterBuilder.BuildAndApply(dataQuery.DataSourceRequest);

            // Applies the caller's DataQuery last, on top of all the filters above.
            query = query.ApplyDataQuery(dataQuery);

            return query;
        }

        /// <summary>
        /// Unlike CreateBaseQueryForAllGet, this query does not exclude soft-deleted rows and does
        /// not call ApplyWith. It also takes no type or access-level filter.
        /// </summary>
        public async override Task<IQueryable<DocumentEF>> GetBaseQueryForStyles(DataQuery dataQuery)
        {
            List<AttributeDefinitionEF> issueAttributeDefinitions = await _context.AttributeDefinition.Where(x => x.Module == 5).ToListAsync();

            IQueryable<DocumentEF> query = GetEntityRepository();

            query = ApplyCustomFilters(query, dataQuery.GetDataFilters(), null);

            DataFilterBuilder<DocumentEF> dataFilterBuilder = new DataFilterBuilder<DocumentEF>()
                .AddHorizonAttribiutesFilterHandlers<DocumentEF>()
                .AddAttributesFilterAndSortHandlers<DocumentEF>(issueAttributeDefinitions);
            ApplyDataSourceRequestFilter(dataFilterBuilder);
            ApplyDataSourceRequestSort(dataFilterBuilder);
            ApplyHorizonFilter(dataFilterBuilder);
            dataFilterBuilder.BuildAndApply(dataQuery.DataSourceRequest);

            // Applies only the request's filters, not the whole DataQuery. A null
            // DataSourceRequest passes null filters.
            query = query.ApplyFilter(dataQuery.DataSourceRequest?.Filters);

            return query;
        }
    }
}
