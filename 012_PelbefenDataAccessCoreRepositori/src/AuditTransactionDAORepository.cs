/*
 * Ties the AuditTransaction domain type to its EF entity AuditTransactionEF by deriving from
 * ReadDAORepository, passing the context and mapper to the base constructor, and returning the
 * context's AuditTransaction set.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Audits;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class AuditTransactionDAORepository : ReadDAORepository<AuditTransaction, AuditTransactionEF>
    {
        public AuditTransactionDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DbSet<AuditTransactionEF> GetEntityRepository() =>
           _context.AuditTransaction;
    }
}
