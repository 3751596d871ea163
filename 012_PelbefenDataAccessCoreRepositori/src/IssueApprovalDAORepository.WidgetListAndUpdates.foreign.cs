using System;
using System.Collections.Concurrent;
using System.Data;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using System.Threading.Tasks;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.HelpDesk.Workflow;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Queries;
using WorkflowDTO = Pelbefen.Web.DTO.HelpDesk.Workflow;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueApprovalDAORepository : CRUDDAORepository<IssueApproval, IssueApprovalEF>
    {

        public async Task<DataAccessResult<WorkflowDTO.IssueApprovalWidgetDto>> GetWidgetListAsync(
    GetIssueApprovalWidgetListQuery dataQuery)
        {
            try
            {
                IQueryable<IssueApprovalEF> query = _context.IssueApproval.AsQueryable();

                // =======================
                // Filtering
                // =======================
                if (dataQuery.FilterParameters is not null)
                {
                    // When filter parameters are supplied, the default "decided only" filter is
                    // not applied, so undecided approvals can appear unless the supplied filter
                    // excludes them. A null predicate leaves the query unfiltered.
                    var filterPredicate = dataQuery.FilterParameters.ToPredicate<IssueApprovalEF>();
                    if (filterPredicate is not null)
                        query = query.Where(filterPredicate);
                }
                else
                {
                    // default: only decided (non-null)
                    query = query.Where(x => x.ApprovalResult != null);
                }
                // =======================
                // Sorting
                // =======================
                if (dataQuery.SortingParameters()?.Any() == true)
                {
                    var orderPredicate = dataQuery.SortingParameters()!
                        .Select(x => string.Concat(x.Item1, x.Item2 ? " desc" : string.Empty))
                        .Aggregate((current, next) => string.Concat(current, ", ", next));

                    // The sort string is parsed by System.Linq.Dynamic.Core, so property names
                    // come from the query as given. For example, ("ProcessedAt", true) and
                    // ("CreatedAt", false) become "ProcessedAt desc, CreatedAt".
                    query = query.OrderBy(orderPredicate);
                }
                else
                {
                    // Without explicit sorting, the order falls back to processing time, oldest
                    // first, so paging stays stable.
                    query = query.OrderBy(x => x.ProcessedAt);
                }
                query = query.Include(x => x.Issue);
                // =======================
                // Total count
                // =======================
                var count = await query.CountAsync();

                // =======================
                // Projection
                // =======================
                var data = await query
                    .Select(x => new WorkflowDTO.IssueApprovalWidgetDto
                    {
                        IssueDisplayId = x.Issue.DisplayId,
                        IssueName = x.Issue.Name,
                        ApprovalResult = x.ApprovalResult,
                        ProcessedAt = x.ProcessedAt,
                        CreatedAt = x.CreatedAt
                    })
                    .Skip(dataQuery.Skip())
                    .Take(dataQuery.Take())
                    .ToListAsync();

                return new DataAccessResult<WorkflowDTO.IssueApprovalWidgetDto>(data, count);
            }
            catch (Exception ex)
            {
                // Any failure is logged and swallowed. The caller gets an empty result rather than
                // an exception.
                LoggingUtility.LogException(ex);
                return new DataAccessResult<WorkflowDTO.IssueApprovalWidgetDto>();
        }
        }
        /// <summary>
        /// Attaching a comment also moves ProcessedAt, so it overwrites the time recorded by
        /// UpdateApprovalAsync.
        /// </summary>
        public async Task<int> UpdateApprovalCommentAsync(Guid approvalId, Guid commentId)
        {
            return await _context.IssueApproval
                .Where(x => x.Id == approvalId)
                .ExecuteUpdateAsync(x => x.SetProperty(p => p.ApprovalCommentId, commentId).SetProperty(p => p.ProcessedAt, DateTime.Now));
        }
        /// <summary>
        /// Runs a single UPDATE without loading or tracking the entity, and returns the affected
        /// row count. A count of 0 means no approval has that id. ProcessedAt is set from local
        /// server time.
        /// </summary>
        public async Task<int> UpdateApprovalAsync(Guid approvalId, bool approvalResult)
        {
            return await _context.IssueApproval
                .Where(x => x.Id == approvalId)
                .ExecuteUpdateAsync(x => x.SetProperty(p => p.ApprovalResult, approvalResult).SetProperty(p => p.ProcessedAt, DateTime.Now));
        }
        }
            }
