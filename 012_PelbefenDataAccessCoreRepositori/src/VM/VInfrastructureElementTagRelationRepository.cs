/*
 * Repository for the rows that link elements to tags, with a removal that only stages the delete
 * in the context.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Virtualization;
using Pelbefen.Domain.Entities.CMDB.VM;

namespace Pelbefen.DataAccess.Core.Repositories.VM
{
    public class VInfrastructureElementTagRelationRepository : CRUDDAORepository<VInfrastructureElementTagRelation, VInfrastructureElementTagRelationEF>
    {
        public VInfrastructureElementTagRelationRepository(
           EntityContext context,
           IMapper mapper) : base(context, mapper)
        { }


        protected override DbSet<VInfrastructureElementTagRelationEF> GetEntityRepository()
        {
            return this._context.VInfrastructureElementTagRelation;
        }


        /// <summary>
        /// Finds the single link between this element and tag and marks it for deletion. Nothing is
        /// saved here, so the caller must commit the context. When no link exists the call does
        /// nothing.
        /// </summary>
        public async Task RemoveWithoutCommit(Guid elementId, Guid tagId)
        {
            var entity = await this.GetEntityRepository().Where(x => x.VInfrastructureElementId == elementId && x.VTagId == tagId).FirstOrDefaultAsync();
            if (entity != null)
            {
                this.GetEntityRepository().Remove(entity);
            }
        }
    }
}
