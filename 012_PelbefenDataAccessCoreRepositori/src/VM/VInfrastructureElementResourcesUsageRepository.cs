/*
 * Repository for per-element resource usage rows, built on CRUDDAORepository over the
 * VInfrastructureElementResourcesUsage set, with one extra lookup by owning element.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.VMOrHost;
using Pelbefen.Domain.Entities.CMDB.VM;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories.VM
{
    public class VInfrastructureElementResourcesUsageRepository : CRUDDAORepository<VInfrastructureElementResourcesUsage, VInfrastructureElementResourcesUsageEF>
    {
        public VInfrastructureElementResourcesUsageRepository(
            EntityContext context,
            IMapper mapper) : base(context, mapper)
        { }


        protected override DbSet<VInfrastructureElementResourcesUsageEF> GetEntityRepository()
        {
            return this._context.VInfrastructureElementResourcesUsage;
        }


        /// <summary>
        /// Filters usage rows by element id and runs them through the base GetAllAsync with a fresh
        /// DataQuery. It takes the first result, or the type's default when the element has no
        /// usage row.
        /// </summary>
        public async Task<VInfrastructureElementResourcesUsage> GetByVIElementId(Guid id)
        {
            var query = _context.VInfrastructureElementResourcesUsage.Where(x => x.VInfrastructureElementId == id);

            return (await base.GetAllAsync(query, new DataQuery())).Data.FirstOrDefault();
        }
    }
}
