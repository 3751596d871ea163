/*
 * Builds reverse lookups for a given set of issue ids. Each query keeps only the requested issues
 * whose chosen nullable reference is set, groups them by that reference in the database, and
 * returns a dictionary from each reference id to its issue ids.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using System.Linq.Expressions;
using LinqKit;
using System.Linq;

namespace Pelbefen.DataAccess.Core.Repositories;

public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
{
    /// <summary>
    /// The ids are matched against issue Id, and issues with no assignee group are dropped, so
    /// three ids where one has no group give at most two keys. That HasValue filter is what keeps
    /// Key!.Value from being null.
    /// </summary>
    public async Task<Dictionary<Guid, List<Guid>>> GetIssueIdsByAssigneeGroupIds(List<Guid> ids)
      => await this.GetEntityRepository()
            .Where(x => ids.Contains(x.Id) && x.AssigneeGroupId.HasValue)
            .GroupBy(x => x.AssigneeGroupId)
            .Select(x => new { x.Key, IssueIds = x.Select(y => y.Id).ToList() })
            .ToDictionaryAsync(x => x.Key!.Value, x => x.IssueIds);

    /// <summary>
    /// Keys here are author ids, each mapped to the requested issues carrying that author.
    /// </summary>
    public async Task<Dictionary<Guid, List<Guid>>> GetAuthorIdsByAssigneeGroupIds(List<Guid> ids)
    => await this.GetEntityRepository()
        .Where(x => ids.Contains(x.Id) && x.AuthorId.HasValue)
        .GroupBy(x => x.AuthorId)
        .Select(x => new { x.Key, IssueIds = x.Select(y => y.Id).ToList() })
        .ToDictionaryAsync(x => x.Key!.Value, x => x.IssueIds);

    /// <summary>
    /// Keys are reporter ids, each mapped to the requested issues with that reporter. An empty ids
    /// list gives an empty dictionary.
    /// </summary>
    public async Task<Dictionary<Guid, List<Guid>>> GetAssigneeIdsByIssueIds(List<Guid> ids)
    => await this.GetEntityRepository()
        .Where(x => ids.Contains(x.Id) && x.ReporterId.HasValue)
        .GroupBy(x => x.ReporterId)
        .Select(x => new { x.Key, IssueIds = x.Select(y => y.Id).ToList() })
        .ToDictionaryAsync(x => x.Key!.Value, x => x.IssueIds);
}
