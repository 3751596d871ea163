/*
 * Queries knowledge base post tags through the generic CRUD base, which works on the set
 * GetEntityRepository returns; the per-post lookup filters that set and passes it to the base
 * GetAllAsync.
 */
using System;
using System.Linq;
using System.Security.AccessControl;
using System.Threading.Tasks;
using AutoMapper;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Tags;
using Pelbefen.Domain.Entities.Tags;
using Pelbefen.Utilities.DataQueries;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;

namespace Pelbefen.DataAccess.Core.Repositories;

public class KnowledgeBasePostTagDAORepository :
	CRUDDAORepository<KnowledgeBasePostTag, KnowledgeBasePostTagEF>
{
	public KnowledgeBasePostTagDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
	{
	}

	protected override DbSet<KnowledgeBasePostTagEF> GetEntityRepository() => _context.KnowledgeBasePostTags;

	public virtual Task<DataAccessResult<KnowledgeBasePostTag>> GetAllForPostAsNoTrackingAsync(Guid postId)
	{
		// AsNoTracking means the returned tags are not change-tracked, so edits to them are not
		// saved unless they are reattached.
		var q = GetEntityRepository().Where(x => x.KnowledgeBasePostId == postId).AsNoTracking();
		return GetAllAsync(q, new DataQuery());
	}

}
