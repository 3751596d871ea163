/*
 * Reads and removes the link rows that tie virtual infrastructure elements to networks. Lookups by
 * element use the inherited GetAllAsync with the caller's DataQuery or a default one, and removal
 * stages a delete that a later save of the shared context commits.
 */
using AutoMapper;
using AutoMapper.QueryableExtensions;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Virtualization;
using Pelbefen.Domain.Entities.CMDB.VM;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories.VM
{
    public class VInfrastructureElementNetworkRepository : CRUDDAORepository<VInfrastructureElementNetwork, VInfrastructureElementNetworkEF>
    {
        public VInfrastructureElementNetworkRepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DbSet<VInfrastructureElementNetworkEF> GetEntityRepository()
        {
            return _context.VInfrastructureElementNetwork;
        }

        public async Task<List<VInfrastructureElementNetwork>> GetAllForVIElement(Guid vIElementId, DataQuery? dataQuery = null)
        {
            var query = GetEntityRepository().Where(x => x.VInfrastructureElementId == vIElementId);
            // Without a dataQuery a default one is built, and the materialized Data is returned as
            // a list.
            return (await this.GetAllAsync(query, dataQuery == null ? new DataQuery() : dataQuery)).Data.ToList();
        }

        public async Task RemoveWithoutCommit(Guid id)
        {
            // Primary-key lookup that first checks entities the context already tracks.
            var toremove = await GetEntityRepository().FindAsync(id);
            // Only marks the row as deleted; the database changes when the context is saved.
            GetEntityRepository().Remove(toremove);
        }
    }
}
