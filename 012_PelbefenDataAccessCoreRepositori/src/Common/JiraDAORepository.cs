/*
 * Adds lookups by the string JiraId on top of the inherited create, read, update and delete
 * operations for entities derived from JiraEntityBase. Each query runs against the context's set
 * for TEntity, and the fetch by JiraId first resolves it to the Guid Id, then hands that to the
 * inherited GetAsync.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Entities.ModelPartials;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories.Common;

public class JiraDAORepository<TDAO, TEntity> : CRUDDAORepository<TDAO, TEntity> where TDAO : BaseModel where TEntity : JiraEntityBase
{
	public JiraDAORepository(EntityContext context, IMapper mapper)
		: base(context, mapper)
	{
	}

	protected override DbSet<TEntity> GetEntityRepository()
	{
		return _context.Set<TEntity>();
	}

	/// <summary>
	/// When no row matches, the resolved id is Guid.Empty, and that value still goes to GetAsync.
	/// </summary>
	public async Task<DataAccessResult<TDAO>> GetByJiraIdAsync(string jiraId, DataQuery dataQuery)
	{
		var id = await GetIdByJiraId(jiraId);
		return await GetAsync(id, dataQuery);
	}

	public Task<bool> ExistsByJiraId(string jiraId)
	{
		var entityRepository = GetEntityRepository();
		return entityRepository.AnyAsync(x => x.JiraId == jiraId);
	}

	public Task<Guid> GetIdByJiraId(string jiraId)
	{
		var entityRepository = GetEntityRepository();
		var source = entityRepository.Where(x => x.JiraId == jiraId);
		// Only Id is projected, and with no ordering, duplicate JiraIds return whichever matching
		// row the database yields first.
		return source.Select(x => x.Id).FirstOrDefaultAsync();
	}

	public Task<string> GetJiraId(Guid id)
	{
		var entityRepository = GetEntityRepository();
		var source = entityRepository.Where(x => x.Id == id);
		// Yields null when no row has this id.
		return source.Select(x => x.JiraId).FirstOrDefaultAsync();
	}
}
