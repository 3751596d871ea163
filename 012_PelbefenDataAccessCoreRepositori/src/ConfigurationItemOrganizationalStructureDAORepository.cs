/*
 * Reads and writes the links between configuration items and organizational structures through the
 * generic CRUD base, which works on the set that GetEntityRepository returns. Its one query takes
 * the links of a single CI, keeps only those whose OrganizationalStructureId has a value, and
 * passes them to the base GetAllAsync with a new DataQuery.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories;

public class ConfigurationItemOrganizationalStructureDAORepository(EntityContext context, IMapper mapper)
	: CRUDDAORepository<ConfigurationItemOrganizationalStructure, ConfigurationItemOrganizationalStructureEF>(
		context, mapper)
{
	protected override DbSet<ConfigurationItemOrganizationalStructureEF> GetEntityRepository()
	{
		return _context.ConfigurationItemOrganizationalStructure;
	}


	/// <summary>
	///     Gets the ci organizational structure relations.
	/// </summary>
	/// <param name="ciId">The ci id.</param>
	/// <returns>A set of organizational structures.</returns>
	public Task<DataAccessResult<ConfigurationItemOrganizationalStructure>> GetCIOrganizationalStructureRelations(
		Guid ciId)
	{
		var ciOrgStructures = GetAllAsync(_context.ConfigurationItemOrganizationalStructure.Where(x =>
			x.ConfigurationItemId == ciId && x.OrganizationalStructureId.HasValue),
			new DataQuery()
		);

		// The task from GetAllAsync is returned without being awaited, so the query runs when the
		// caller awaits it.
		return ciOrgStructures;
	}
}
