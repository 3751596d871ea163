/*
 * Exposes audit detail records through ReadDAORepository, pairing the AuditDetailEF entity with
 * the AuditDetailDO domain type.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Audits;

namespace Pelbefen.DataAccess.Core.Repositories;

public class AuditDetailDAORepository : ReadDAORepository<AuditDetailDO, AuditDetailEF>
{
  public AuditDetailDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
  {
  }

  /// <summary>
  /// Points the base class at the AuditDetail set.
  /// </summary>
  protected override DbSet<AuditDetailEF> GetEntityRepository() => _context.AuditDetail;
}
