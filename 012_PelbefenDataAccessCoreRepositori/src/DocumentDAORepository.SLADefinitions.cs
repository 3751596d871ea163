/*
 * Finds the SLA contract document that an organization is linked to and attaches the SLA
 * definitions for one action to it. Relation documents are loaded along with the contract. Their
 * SLADefinitionId values then select the definitions, with conditions included, from a second
 * query. A small record for document report rows is declared beside it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AutoMapper;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.Shared;
using System.Data.SqlClient;
using System.Data;
using System.Linq;
using Npgsql;
using AutoMapper.QueryableExtensions;
using Microsoft.EntityFrameworkCore;
using Pelbefen.Utilities.DataQueries;
using static System.Net.WebRequestMethods;
using Pelbefen.Web.DTO.CMDB.Protocol;
using Newtonsoft.Json.Linq;


namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class DocumentDAORepository : CRUDDAORepository<Document, DocumentEF>
    {
        public async Task<DataAccessResult<Document>> GetByIdWithSLADefinitions(Guid organizationId, SLADefinitionAction slaAction)
        {
            var query = new DataQuery();
            query.AddWith(nameof(DocumentEF.DocumentRelationDocument));
            // A document qualifies only if it is not removed and some OrganizationRelation for
            // this organization names it as SLAContractId. Relation documents are loaded eagerly
            // because their SLADefinitionId values drive the second query.
            var result = await base.GetAllAsync(_context.Document.Where(x => x.RemovedDate == null &&
                                  _context.OrganizationRelation.Any(r => r.SLAContractId == x.Id && r.OrganizationId == organizationId)), query);

            // If several contracts match, only the first in result order is used.
            var doc = result.Data.FirstOrDefault();

            // An organization with no contract gets an empty result rather than null.
            if (doc == null)
                return new DataAccessResult<Document>();

            // Load SLA Definitions separately by IDs
            List<Guid?> slaDefinitionIds = doc.DocumentRelationDocument.Where(x => x.SLADefinitionId.HasValue).Select(x => x.SLADefinitionId).ToList();
            var queryDef = new DataQuery();
            queryDef.AddWith(nameof(SLADefinitionEF.SLAConditions));

            // The enums are compared by numeric value. Results are sorted ascending by OrderIndex,
            // so indexes 3, 1, 2 come back as 1, 2, 3. An empty id list matches nothing and yields
            // an empty list.
            var slaDefinitions = await _context.SLADefinition
                .Where(x => slaDefinitionIds.Contains(x.Id) && (int)x.SLAAction == (int)slaAction)
                .OrderBy(x => x.OrderIndex)
                .ApplyDataQuery(queryDef)
                .ToListAsync();
            var domain = doc;
            // The mapped definitions replace whatever SLADefinitions the loaded document carried.
            domain.SLADefinitions = mapper.Map<List<SLADefinition>>(slaDefinitions);
            return new DataAccessResult<Document>(domain);
        }
    }

    public class DocumentReportDataItem
    {
        public Guid Id { get; set; }
        public Guid TypeId { get; set; }
        public int? PositionNumber { get; set; }
    }
}
