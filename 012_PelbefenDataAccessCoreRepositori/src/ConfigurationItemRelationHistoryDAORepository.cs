/*
 * Data access for CI relation history on the generic CRUD base. EFContext exposes the same
 * ConfigurationItemRelationHistory set, so callers can build their own queries on it.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Relations;

namespace Pelbefen.DataAccess.Core.Repositories;

/// <summary>
///     This class represents a DAO for the CI relation history.
/// </summary>
public class ConfigurationItemRelationHistoryDAORepository(EntityContext context, IMapper mapper)
	: CRUDDAORepository<CIRelationHistory, ConfigurationItemRelationHistoryEF>(context, mapper)
{
	protected override DbSet<ConfigurationItemRelationHistoryEF> GetEntityRepository()
	{
		return _context.ConfigurationItemRelationHistory;
	}

	public DbSet<ConfigurationItemRelationHistoryEF> EFContext => _context.ConfigurationItemRelationHistory;
}
