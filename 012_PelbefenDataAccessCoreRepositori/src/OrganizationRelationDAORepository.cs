/*
 * Queries the link rows that tie an organization to a cost center, an SLA contract or a contract
 * billing rate; the kind of link depends on which foreign key the row carries. The Exists methods
 * answer synchronously with Any. The Get methods return mapped results through the base class's
 * GetAllAsync with a default DataQuery, and the billing-rate methods read and map the entities
 * themselves.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Utilities.DataQueries;
using System.Linq.Expressions;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class OrganizationRelationDAORepository : CRUDDAORepository<OrganizationRelation, OrganizationRelationEF>
    {
        public OrganizationRelationDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }
        
        protected override DbSet<OrganizationRelationEF> GetEntityRepository()
        {
            return _context.OrganizationRelation;
        }

        /// <summary>
        /// Runs synchronously and blocks the caller until the database answers; the other Exists
        /// methods here work the same way.
        /// </summary>
        public bool ExistsOrganizationCostCenterRelation(Guid organizationId, Guid costCenterId)
        {
            return _context.OrganizationRelation.Any(x => x.OrganizationId == organizationId && x.CostCenterId == costCenterId);
        }

        public Task<DataAccessResult<OrganizationRelation>> GetOrganizationCostCenterRelation(Guid organizationId, Guid costCenterId)
        {
            return GetAllAsync(_context.OrganizationRelation.Where(x => x.OrganizationId == organizationId && x.CostCenterId == costCenterId), new DataQuery());
        }

        public bool ExistsOrganizationSLAContractRelation(Guid organizationId, Guid slaContractId)
        {
            return _context.OrganizationRelation.Any(x => x.OrganizationId == organizationId && x.SLAContractId == slaContractId);
        }

        public Task<DataAccessResult<OrganizationRelation>> GetOrganizationSLAContractRelation(Guid organizationId, Guid slaContractId)
        {
            return GetAllAsync(_context.OrganizationRelation.Where(x => x.OrganizationId == organizationId && x.SLAContractId == slaContractId), new DataQuery());
        }

        /// <summary>
        /// Lists every SLA contract link of the organization, and the HasValue check leaves out
        /// rows that have no SLA contract id.
        /// </summary>
        public Task<DataAccessResult<OrganizationRelation>> GetOrganizationSLAContractRelations(Guid organizationId)
        {
            return GetAllAsync(_context.OrganizationRelation.Where(x => x.OrganizationId == organizationId && x.SLAContractId.HasValue), new DataQuery());
        }

        public bool ExistsOrganizationContractBillingRateRelation(Guid organizationId, Guid organizationContractBillingRateId)
        {
            return _context.OrganizationRelation.Any(x => x.OrganizationId == organizationId && x.OrganizationContractBillingRateId == organizationContractBillingRateId);
        }

        /// <summary>
        /// Returns only the relation's own Id, or null when no row matches. If several rows match,
        /// FirstOrDefault applies no ordering, so which Id comes back is not fixed.
        /// </summary>
        public Guid? FindOrganizationContractBillingRateRelation(Guid organizationId, Guid organizationContractBillingRateId)
        {
            var result = _context.OrganizationRelation.Where(x => x.OrganizationId == organizationId && x.OrganizationContractBillingRateId == organizationContractBillingRateId).FirstOrDefault();
            return (result != null) ? result.Id : null;
        }

        public List<OrganizationRelation> GetAllOrganizationContractBillingRate(Guid organizationId)
        {
            // Include loads each relation's billing rate in the same query, before AutoMapper maps
            // the list to domain objects. The query runs synchronously.
            return mapper.Map<List<Domain.Entities.Organizations.OrganizationRelation>>(_context.OrganizationRelation.Where(x => x.OrganizationId == organizationId && x.OrganizationContractBillingRateId.HasValue).Include(x => x.OrganizationContractBillingRate).ToList());
        }
    }
}
