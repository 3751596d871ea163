/*
 * CRUD repository for tag categories that only binds CRUDDAORepository to the
 * VInfrastructureElementTagCategory set and adds no queries of its own.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Virtualization;
using Pelbefen.Domain.Entities.CMDB.VM;

namespace Pelbefen.DataAccess.Core.Repositories.VM
{
    public class VInfrastructureElementTagCategoryRepository : CRUDDAORepository<VInfrastructureElementTagCategory, VInfrastructureElementTagCategoryEF>
    {
        public VInfrastructureElementTagCategoryRepository(
           EntityContext context,
           IMapper mapper) : base(context, mapper)
        { }


        protected override DbSet<VInfrastructureElementTagCategoryEF> GetEntityRepository()
        {
            return this._context.VInfrastructureElementTagCategory;
        }
    }
}
