/*
 * Repository for tags that loads each tag with its category and element relations, looks tags up
 * by element or by URN, and stages deletions without saving.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Virtualization;
using Pelbefen.Domain.Entities.CMDB.VM;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories.VM
{
    public class VInfrastructureElementTagRepository : CRUDDAORepository<VInfrastructureElementTag, VInfrastructureElementTagEF>
    {
        public VInfrastructureElementTagRepository(
           EntityContext context,
           IMapper mapper) : base(context, mapper)
        { }


        protected override DbSet<VInfrastructureElementTagEF> GetEntityRepository()
        {
            return this._context.VInfrastructureElementTag;
        }


        public async Task<List<VInfrastructureElementTag>> GetAllForVIElement(Guid vIElementId)
        {
            // Keeps only tags that have at least one relation to the element. AsNoTracking means
            // the loaded entities are not tracked by the context.
            var query = GetEntityRepository().Include(x => x.VCategory).Include(x => x.VTagRelation).AsNoTracking()
                        .Where(x => x.VTagRelation.Any(r => r.VInfrastructureElementId == vIElementId));

            return (await this.GetAllAsync(query, new DataQuery())).Data.ToList();
        }


        /// <summary>
        /// Matches on VIdUrn and returns the first tag, or the default when none matches.
        /// </summary>
        public async Task<VInfrastructureElementTag> GetByTagIdUrn(string tagIdUrn)
        {
            var query = GetEntityRepository().Include(x => x.VCategory).Include(x => x.VTagRelation).AsNoTracking()
                        .Where(x => x.VIdUrn == tagIdUrn);

            return (await this.GetAllAsync(query, new DataQuery())).Data.FirstOrDefault();
        }


        /// <summary>
        /// Finds the tag by primary key and marks it removed. The caller must save the context for
        /// the delete to take effect.
        /// </summary>
        public async Task RemoveWithoutCommit(Guid id)
        {
            var entity = await this.GetEntityRepository().FindAsync(id);
            this.GetEntityRepository().Remove(entity);
        }
    }
}
