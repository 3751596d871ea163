/*
 * Reads attribute values that belong to an issue relation through the inherited CRUD query
 * methods, selecting them by the relation's id stored in ParentId. One variant loads untracked
 * entities and unwraps the result into a list. Another also drops values whose definition is not
 * visible outside the form.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class IssueRelationAttributeValueDAORepository : CRUDDAORepository<IssueRelationAttributeValue, AttributeValueEF<IssueRelationEF>>
	{

		public IssueRelationAttributeValueDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
		{
		}

		protected override DbSet<AttributeValueEF<IssueRelationEF>> GetEntityRepository()
		{
			return _context.IssueRelationAttributeValue;
		}

		public Task<DataAccessResult<IssueRelationAttributeValue>> GetAllForIssueRelation(Guid issueRelationId, DataQuery dataQuery)
		{
			return GetAllAsync(_context.IssueRelationAttributeValue.Where(x => x.ParentId == issueRelationId), dataQuery);
		}

		public async Task<List<IssueRelationAttributeValue>> GetAllForIssueRelationAsNoTracking(Guid issueRelationId)
		{
			// Untracked load with a fresh DataQuery. The Data of the result is copied into a new
			// list, so callers get no DataAccessResult wrapper.
			return (await GetAllAsync(_context.IssueRelationAttributeValue.Where(x => x.ParentId == issueRelationId).AsNoTracking(), new DataQuery())).Data.ToList();
		}

		public Task<DataAccessResult<IssueRelationAttributeValue>> GetAllForIssueRelationWithoutAttributesNotVisibleOutsideForm(Guid issueRelationId, DataQuery dataQuery)
		{
			return GetAllAsync(_context.IssueRelationAttributeValue.Where(x => (x.ParentId == issueRelationId) && x.Definition.IsVisibleOutsideForm), dataQuery);
		}
	}
}
