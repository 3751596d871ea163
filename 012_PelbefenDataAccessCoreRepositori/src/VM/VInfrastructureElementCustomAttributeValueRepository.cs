/*
 * Looks up and removes the values of custom attributes attached to virtual infrastructure
 * elements, each row identified by an element id and an attribute id. Reads go through the
 * inherited GetAllAsync with a default DataQuery, while the existence check and the removal work
 * on the DbSet directly. Removal only marks the row in the context, so a later save elsewhere must
 * commit it.
 */
using AutoMapper;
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
    public class VInfrastructureElementCustomAttributeValueRepository : CRUDDAORepository<VInfrastructureElementCustomAttributeValue, VInfrastructureElementCustomAttributeValueEF>
    {
        public VInfrastructureElementCustomAttributeValueRepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DbSet<VInfrastructureElementCustomAttributeValueEF> GetEntityRepository()
        {
            return _context.VInfrastructureElementCustomAttributeValue;
        }

        public async Task<VInfrastructureElementCustomAttributeValue?> GetAsync(Guid vIElementId, Guid attributeId)
        {
            // Filters on both ids; if several rows share the pair, the first from Data is
            // returned, and null when there are none.
            var query = GetEntityRepository().Where(x => x.VInfrastructureElementId == vIElementId && x.VCustomAttributeId == attributeId);

            return (await this.GetAllAsync(query, new DataQuery())).Data.FirstOrDefault();
        }

        public async Task<List<VInfrastructureElementCustomAttributeValue>> GetAllForVIElement(Guid vIElementId)
        {
            var query = GetEntityRepository().Where(x => x.VInfrastructureElementId == vIElementId);
            return (await this.GetAllAsync(query, new DataQuery())).Data.ToList();
        }

        public async Task<bool> Exists(Guid vIElementId, Guid attributeId)
        {
            // Answers from the database without loading the row itself.
            return await GetEntityRepository().AnyAsync(x => x.VInfrastructureElementId == vIElementId && x.VCustomAttributeId == attributeId);
        }

        public async Task RemoveWithoutCommit(Guid id)
        {
            // FindAsync checks entities the context already tracks before querying by primary key.
            var toremove = await GetEntityRepository().FindAsync(id);
            // Marks the entity as deleted; nothing is written until the context is saved.
            GetEntityRepository().Remove(toremove);
        }
    }
}
