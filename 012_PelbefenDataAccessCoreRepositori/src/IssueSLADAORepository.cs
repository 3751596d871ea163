/*
 * Reads issue SLA records from the IssueSLA entity set. The records can be filtered by issue, by
 * the SLA action of the linked SLA definition, and by SLA status. The list methods pass the
 * filtered query to the base class GetAllAsync, which returns a DataAccessResult of domain
 * IssueSLA. The due-time, remaining-time and existence queries go to the set directly and return
 * single values.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class IssueSLADAORepository : CRUDDAORepository<IssueSLA, IssueSLAEF>
    {
        public IssueSLADAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {

        }

        /// <summary>
        /// Supplies the IssueSLA set that the base class CRUD methods work on; the list queries
        /// here also start from it.
        /// </summary>
        protected override DbSet<IssueSLAEF> GetEntityRepository()
        {
            return _context.IssueSLA;
        }

        public Task<DataAccessResult<IssueSLA>> GetAll(Guid issueId, DataQuery dataQuery)
        {
            return GetAllAsync(GetEntityRepository().Where(x => x.IssueId == issueId), dataQuery);
        }

        public Task<DataAccessResult<IssueSLA>> GetAll(Guid issueId, int slaActionId)
        {
            // The int is cast to the enum and then back to int inside the filter, so the
            // comparison runs on the stored action value.
            var slaAction = (SLADefinitionAction)slaActionId;
            var cancelled = 2;
            // Rows with SLAStatus 2 (the local named cancelled) are left out. A fresh DataQuery is
            // used, so callers cannot page or sort this list.
            return GetAllAsync(GetEntityRepository().Where(x => x.IssueId == issueId && (int)x.SLADefinition.SLAAction == (int)slaAction && x.SLAStatus != cancelled), new DataQuery());
        }

        public Task<DataAccessResult<IssueSLA>> GetAll(Guid issueId, int slaStatusId, int slaActionId)
        {
            var slaAction = (SLADefinitionAction)slaActionId;
            // Unlike the two-argument overload, this one does not drop cancelled rows: it matches
            // the given status exactly.
            return GetAllAsync(GetEntityRepository().Where(x => x.IssueId == issueId && x.SLAStatus == slaStatusId && (int)x.SLADefinition.SLAAction == (int)slaAction), new DataQuery());
        }

        public async Task<DataAccessResult<IssueSLA>> GetByIssueIds(List<Guid> issueIds, DataQuery dataQuery)
        {
            var result = new List<IssueSLA>();
            // Ids are queried in blocks of 100 to keep each Contains list short. For example, 250
            // ids give three queries of 100, 100 and 50. The dataQuery is applied to each block
            // separately, not to the merged list. An empty list runs no query.
            foreach (var issueIdsByBlock in issueIds.Chunk(100))
            {
                result.AddRange((await GetAllAsync(GetEntityRepository().Where(x => issueIdsByBlock.Contains(x.IssueId)), dataQuery)).Data);
            }

            var all = new DataAccessResult<IssueSLA>(result);
            // The total is the number of rows gathered across all blocks, not a count reported by
            // the base class.
            all.SetTotalCount(result.Count);
            return all;
        }

        public async Task<DateTime?> GetIssueSLADueTime(Guid issueId, SLADefinitionAction slaAction)
        {
            // There is no ordering, so if several rows match, which due date comes back is not
            // fixed. No match gives null.
            return await _context.IssueSLA
                .Where(x => x.IssueId == issueId && (int)x.SLADefinition.SLAAction == (int)slaAction)
                .Select(x => x.DueDate)
                .FirstOrDefaultAsync();
        }

        public async Task<int> GetIssueSLARemainingTimeInSeconds(Guid issueId, SLADefinitionAction slaAction)
        {
            // The difference can be negative once the elapsed time passes the duration. No match
            // gives 0, the default for int.
            return await _context.IssueSLA
                .Where(x => x.IssueId == issueId && (int)x.SLADefinition.SLAAction == (int)slaAction)
                .Select(x => x.DurationInSeconds - x.ElapsedTimeInSeconds)
                .FirstOrDefaultAsync();
        }

        public Task<bool> Any(Guid issueId, int slaActionId)
        {
            var cancelled = 2;
            var slaAction = (SLADefinitionAction)slaActionId;
            // Uses the same filter as GetAll(issueId, slaActionId) but only tests whether a
            // matching row exists.
            return GetEntityRepository().AnyAsync(x => x.IssueId == issueId && (int)x.SLADefinition.SLAAction == (int)slaAction && x.SLAStatus != cancelled);
        }
    }
}
