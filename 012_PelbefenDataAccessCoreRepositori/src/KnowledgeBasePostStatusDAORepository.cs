using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories;

/// <summary>
/// Repository for post statuses; a status counts as built-in when its record carries a system
/// status code.
/// </summary>
public class KnowledgeBasePostStatusDAORepository :
	CRUDDAORepository<KnowledgeBasePostStatus, KnowledgeBasePostStatusEF>
{
	public KnowledgeBasePostStatusDAORepository(EntityContext context, IMapper mapper) : base(context, mapper) { }

	protected override DbSet<KnowledgeBasePostStatusEF> GetEntityRepository() => _context.KnowledgeBasePostStatus;

	public Task<DataAccessResult<KnowledgeBasePostStatus>> GetAllWithName(string name)
	{
		return GetAllAsync(_context.KnowledgeBasePostStatus.Where(x => x.Name.Entries.Any(e => e.Text == name)), new DataQuery());
	}

	public bool ExistsType(string name)
	{
		return _context.KnowledgeBasePostStatus.Any(x => x.Name.Entries.First(y => (int)y.LanguageCode == (int)_context.UserLanguage).Text == name);
	}

	/// <summary>
	/// True only when a status with this id exists and its system code is not null; an unknown id
	/// also yields false.
	/// </summary>
	public async Task<bool> IsSystem(Guid id) => (await GetSystemCodeById(id)) is not null;
	/// <summary>
	/// Gets a single post status record by its associated system code asynchronously.
	/// </summary>
	/// <remarks>This method performs a query against the underlying data store to retrieve the post status
	/// entity corresponding to the specified system code. The method does not track entities, so changes to the returned
	/// object will not be persisted to the database unless explicitly attached to a context. The query returns only the
	/// first matching entity; if multiple entities share the same code, which entity is returned is not
	/// guaranteed.</remarks>
	/// <param name="code">The code that identifies the system whose post status should be retrieved. Must match the system code of an existing
	/// post status; otherwise, no result is returned.</param>
	/// <returns>A task that represents the asynchronous operation. The task result contains the first post status entity
	/// matching the specified system code, or null if no matching post status is found.</returns>
	public async Task<KnowledgeBasePostStatus?> GetBySystemCodeAsync(EKnowledgeBasePostStatus code)
	{
		var res = await _context.KnowledgeBasePostStatus.AsNoTracking().FirstOrDefaultAsync(x => x.SystemStatusCode == code);
		return res is null ? null : mapper.Map<KnowledgeBasePostStatus>(res);
	}
	/// <summary>
	/// Gets the unique identifier of the post status that matches the specified system code.
	/// </summary>
	/// <param name="code">The system code representing the post status to look up. Must be a valid <see
	/// cref="EKnowledgeBasePostStatus"/> value.</param>
	/// <returns>A task that represents the asynchronous operation. The task result contains the identifier of the matching post
	/// status, or null if no post status with the specified code exists.</returns>
	public async Task<Guid?> GetIdBySystemCodeAsync(EKnowledgeBasePostStatus code)
	{
		// Without a match FirstOrDefaultAsync yields Guid.Empty, which the next line turns into
		// null, so a real row whose id is Guid.Empty would read as missing.
		var res = await (from x in _context.KnowledgeBasePostStatus
					   where x.SystemStatusCode == code
					   select x.Id).FirstOrDefaultAsync();
		return res == Guid.Empty ? null : res;
	}
	/// <summary>
	/// Returns null both when no status has this id and when the status has no system code; callers
	/// cannot tell the two apart.
	/// </summary>
	public async Task<EKnowledgeBasePostStatus?> GetSystemCodeById(Guid id)
	{
		// The cast to a nullable enum makes a missing row come back as null rather than the enum's
		// default value.
		var res = await (from x in GetEntityRepository()
						 where x.Id == id
						 select (EKnowledgeBasePostStatus?)x.SystemStatusCode).FirstOrDefaultAsync();
		return res;
	}

	/// <summary>
	/// Reads the post table directly, so only the status id is fetched and no mapping is done; null
	/// means no post with this id.
	/// </summary>
	public async Task<Guid?> GetPostStatusIdByPostId(Guid postId)
	{
		// The nullable cast keeps a missing post distinct from an empty status id.
		var res = await (from x in _context.KnowledgeBasePost
						 where x.Id == postId
						 select (Guid?)x.PostStatusId).FirstOrDefaultAsync();
		return res;
	}


}
