/*
 * Exposes audit details as AuditDetailBO objects by plugging the context's audit detail repository
 * into the generic ReadRepository, which receives the mapper for converting AuditDetailDO
 * entities.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Repositories;
using Pelbefen.BusinessLogic.Core.Models;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Audits;

namespace Pelbefen.BusinessLogic.Core.Repositories
{
    public class AuditDetailsRepository(DAOContext context, IMapper mapper) : ReadRepository<AuditDetailBO, AuditDetailDO>(context, mapper)
    {
        protected override IReadDAORepository<AuditDetailDO> GetReadDAORepository()
        {
            return _context.AuditDetailRepository;
        }
    }
}
