/*
 * Narrows and shapes EF queries over documents for the document repository. Document-type filters
 * are chained onto a query as extra Where clauses, and requested related data is added as
 * Includes. GetAsync builds the document query, applies the includes, then passes both the query
 * and the DataQuery to the base GetAsync.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Shared.DataFilters;
using Pelbefen.Utilities.DataQueries;
using System.Linq.Dynamic.Core;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class DocumentDAORepository : CRUDDAORepository<Document, DocumentEF>
    {
        /// <summary>
        /// Each matching filter adds conditions with AND, so several filters narrow the result
        /// together; filters of any other DataFilter type are skipped and leave the query
        /// unchanged.
        /// </summary>
        private IQueryable<DocumentEF> ApplyCustomFilters(IQueryable<DocumentEF> query, List<DataFilter> customFilter, List<AttributeDefinitionEF>? attributes = null)
        {
            foreach (var filter in customFilter)
            {
                var docFilter = filter as DocumentTypeDataFilter;
                if(docFilter != null)
                {
                   
                    // A null or empty id list means no restriction on that field.
                    if(docFilter.DocumentTypeIds?.Any() == true)
                    {
                        query = query.Where(c=> docFilter.DocumentTypeIds.Contains(c.DocumentTypeId));
                    }
                    if (docFilter.CostCenterIds?.Any() == true)
                    {
                        // A document passes if at least one of its relations has a cost center in
                        // the list; relations without a cost center never match.
                        query = query.Where(c => c.DocumentRelationDocument != null && c.DocumentRelationDocument.Any(r=> r.CostCenterId != null && docFilter.CostCenterIds.Contains(r.CostCenterId.Value)));
                    }
                    if(docFilter.LeftSubstractionAttributeId != null || docFilter.RightSubstractionAttributeId != null)
                    {
                        query = GetDateDifferenceConditionQuery(query, docFilter, attributes);
                    }
                }
            }

            return query;
        }

        private IQueryable<DocumentEF> ApplyWith(IQueryable<DocumentEF> query, DataQuery dataQuery)
        {
            // List.Remove returns true only when the key was present, and it also deletes that
            // key, so each key handled here is removed from the caller's With list before it
            // reaches the base GetAsync.
            if (dataQuery.With?.Remove("FileAttachments") == true)
            {
                query = query.Include(c => c.DocumentRelationDocument);
            }
            if (dataQuery.With?.Remove(COST_CENTERS_ATTRIUBUTE_NAME) == true)
            {
                query = query.Include(c => c.DocumentRelationDocument)
                    .ThenInclude(x => x.CostCenter);
            }
            if (dataQuery.With?.Remove("AttributeValues.Attribute") == true)
            {

                query = query.Include(c => c.AttributeValues)
                    .ThenInclude(x => x.Definition);
            }
            if (dataQuery.With?.Remove(SLADEFINITION) == true)
            {
                query = query.Include(c=> c.DocumentRelationDocument)
                    .ThenInclude(x=> x.SLADefinition);
            }
            return query;
        }

        public override async Task<DataAccessResult<Document>> GetAsync(Guid id, DataQuery dataQuery)
        {


            await _context.FormAttribute.Select(c => c.Attribute).ToListAsync();


            var query = GetEntityRepository().AsQueryable();
            query = ApplyWith(query, dataQuery);
            return await base.GetAsync(query, id, dataQuery);
        }
    }
}
