/*
 * Looks up rows of the issue priority matrix, each of which links an urgency id and an impact id
 * to a priority id. Lookups filter by urgency, by impact or by both. The combined lookup returns
 * only the priority id, not the whole row.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Utilities.DataQueries;
using LinqKit;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class IssuePriorityMatrixDAORepository : CRUDDAORepository<IssuePriorityMatrix, IssuePriorityMatrixEF>
	{

		public IssuePriorityMatrixDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
		{
		}

		protected override DbSet<IssuePriorityMatrixEF> GetEntityRepository()
		{
			return _context.IssuePriorityMatrix;
		}
		public virtual Task<DataAccessResult<IssuePriorityMatrix>> GetByUrgency(Guid? urgencyId)
		{
			return GetAllAsync(_context.IssuePriorityMatrix.Where(x =>
				x.IssueUrgencyId == urgencyId), new DataQuery());
		}

		public virtual Task<DataAccessResult<IssuePriorityMatrix>> GetByImpact(Guid? impactId)
		{
			return GetAllAsync(_context.IssuePriorityMatrix.Where(x =>
				x.IssueImpactId == impactId), new DataQuery());
		}


		public async Task<Guid?> GetPriorityId(Guid? urgencyId, Guid? impactId)
		{
			var priorityId = await _context.IssuePriorityMatrix
				.Where(x => x.IssueUrgencyId == urgencyId && x.IssueImpactId == impactId)
				.Select(x => x.IssuePriorityId)
				.FirstOrDefaultAsync();

			// With no matching row, the query yields the default id. An empty Guid is turned into
			// null so that callers get a single value meaning no priority.
			return priorityId == Guid.Empty ? null : priorityId;
		}
	}
}
