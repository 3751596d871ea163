/*
 * Ties the AuditWebhostRuntime domain type to its EF entity AuditWebhostRuntimeEF by deriving from
 * CRUDDAORepository, passing the context and mapper to the base constructor, and returning the
 * context's AuditWebhostRuntime set from GetEntityRepository.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Audits;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class AuditWebhostRuntimeDAORepository : CRUDDAORepository<AuditWebhostRuntime, AuditWebhostRuntimeEF>
    {
        public AuditWebhostRuntimeDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DbSet<AuditWebhostRuntimeEF> GetEntityRepository() =>
           _context.AuditWebhostRuntime;
    }
}
