/*
 * Reads checklist items, which are stored in the Task table, through their issue relations. It
 * exposes the items for one issue in display order, and it finds the highest order index used on
 * an issue.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.IssueChecklistItems;
using Pelbefen.Utilities.DataQueries;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class IssueChecklistItemDAORepository : CRUDDAORepository<IssueChecklistItem, TaskEF>
    {
        public IssueChecklistItemDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {

        }

        protected override DbSet<TaskEF> GetEntityRepository()
        {
            return _context.Task;
        }

        /// <summary>
        /// A null OrderIndex is sorted as int.MinValue, so unordered items come first. For example,
        /// indexes null, 2, 0 give the order null, 0, 2.
        /// </summary>
        public Task<DataAccessResult<IssueChecklistItem>> GetAllAssociatedWithIssue(Guid issueId, DataQuery dataQuery)
        {
            return GetAllAsync(_context.Task
                .Where(x => x.IssueRelation.Any(y => y.IssueId == issueId))
                .OrderBy(x => x.OrderIndex ?? int.MinValue), dataQuery);
        }

        /// <summary>
        /// A null index is treated as -1 when sorting in descending order. For indexes 0, 3 and
        /// null the result is 3. It returns -1 when the issue has no items or every index is null.
        /// </summary>
        public async Task<int> GetLastTaskOrderIndexForIssue(Guid issueId)
        {
            var result = await _context.Task
                .Where(x => x.IssueRelation.Any(y => y.IssueId == issueId))
                .OrderByDescending(x => x.OrderIndex ?? -1)
                .Select(x => x.OrderIndex)
                .FirstOrDefaultAsync();

            return result ?? -1;
        }

    }
}
