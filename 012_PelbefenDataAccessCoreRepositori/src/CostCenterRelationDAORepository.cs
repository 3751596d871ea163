/*
 * Reads relations that belong to cost centers. Apart from the CRUD base, it adds one lookup for
 * the relations of a single cost center that point at a file attachment.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class CostCenterRelationDAORepository : CRUDDAORepository<CostCenterRelation, CostCenterRelationEF>
    {
        public CostCenterRelationDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        { }

        protected override DbSet<CostCenterRelationEF> GetEntityRepository()
        {
            return _context.CostCenterRelation;
        }

        /// <summary>
        /// Leaves out rows whose FileAttachmentId is null, so only the file-attachment links of
        /// that cost center return, under a new DataQuery.
        /// </summary>
        public async Task<DataAccessResult<CostCenterRelation>> GetCostCenterFileAttachmentRelations(Guid costCenetrId)
        {
            return await GetAllAsync(_context.CostCenterRelation
                .Where(x => x.CostCenterId == costCenetrId && x.FileAttachmentId.HasValue),
                new DataQuery());
        }
    }
}
