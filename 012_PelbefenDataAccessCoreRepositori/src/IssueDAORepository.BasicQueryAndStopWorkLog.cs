/*
 * Gathers lookup data (form attribute definitions, the assignee and observer relation contexts,
 * and the user's group ids) and passes it with the caller's filters to CreateBaseQueryForGetAll,
 * returning the resulting issue query unchanged. It also closes running work logs by deriving
 * their duration and saving.
 */
using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using System.Linq.Expressions;
using System.Runtime;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {

        public async Task<IQueryable<IssueEF>> BasicIssueQuery(DataQuery dataQuery, Guid? userId, bool myIssues, List<IssueDataAccessLevel> accessLevels)
        {
            var attributeDefinitions = await _context.FormAttribute
                .Select(x => x.Attribute)
                .ToListAsync();

            // Either context is null when no row has that system code, and is passed on as null.
            var assigneeContext = await _context.IssueRelationContext
                .FirstOrDefaultAsync(x => x.SystemCode == IssuePersonRelationContextCode.Assignee);
            var observerContext = await _context.IssueRelationContext
                .FirstOrDefaultAsync(x => x.SystemCode == IssuePersonRelationContextCode.Observer);
            // A null userId or unknown user gives a null user, so userGroupIds becomes null rather
            // than an empty list.
            var user = _context.Person
                .Include(x => x.UserGroupMember)
                .FirstOrDefault(x => x.Id == userId);
            var userGroupIds = user?.UserGroupMember
                ?.Select(x => x.UserGroupId)
                ?.ToList();

            var res = await CreateBaseQueryForGetAll(
                dataQuery,
                attributeDefinitions,
                assigneeContext,
                observerContext,
                userId,
                myIssues,
                accessLevels,
                userGroupIds
            );

            return res;
        }
            /// <summary>
        /// Stops a running work log now: its work time becomes the whole minutes since it started.
        /// A log that is already stopped is left as it is.
        /// </summary>
        public async Task StopWorkLog(Guid worklogId)
        {
            var worklog = await _context.IssueWorkLogs.FirstOrDefaultAsync(x => x.Id == worklogId)
                ?? throw new KeyNotFoundException($"Worklog with ID {worklogId} not found!");

            // Returning early keeps the time recorded by the first stop when stop is called twice.
            if (worklog.WorkStop != null)
            {
                return;
            }

            // The cast truncates, so a log started 90.7 minutes ago gets 90, and a start date in
            // the future gives 0 instead of a negative time.
            worklog.WorkTime = Math.Max(0, (int)(DateTime.Now - worklog.WorkDate).TotalMinutes);
            // The stop time is start plus the truncated minutes, not the current time.
            worklog.WorkStop = worklog.WorkDate.AddMinutes(worklog.WorkTime);
            await _context.SaveChangesAsync();
        }
}
}
