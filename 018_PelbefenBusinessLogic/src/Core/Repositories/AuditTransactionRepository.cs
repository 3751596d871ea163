/*
 * Exposes audit transactions as AuditTransactionBO objects by plugging the context's audit
 * transaction repository into the generic ReadRepository, which receives the mapper for converting
 * AuditTransaction entities.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Repositories;
using Pelbefen.BusinessLogic.Core.Models;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Audits;

namespace Pelbefen.BusinessLogic.Core.Repositories
{
    public class AuditTransactionRepository(DAOContext context, IMapper mapper) : ReadRepository<AuditTransactionBO, AuditTransaction>(context, mapper)
    {
        protected override IReadDAORepository<AuditTransaction> GetReadDAORepository()
        {
            return _context.AuditTransactionRepository;
        }
    }
}
