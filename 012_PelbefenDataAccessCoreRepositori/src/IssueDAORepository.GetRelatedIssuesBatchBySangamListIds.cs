/*
 * Groups the issues whose ids are in the given list by reporter organization, mapping each
 * organization id to its issue ids.
 */
using System.Linq.Dynamic.Core;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

namespace Pelbefen.DataAccess.Core.Repositories;

public partial class IssueDAORepository
{
    /// <summary>
    /// Ids with no matching issue or no reporter organization are dropped; an empty list yields an
    /// empty dictionary.
    /// </summary>
    public async Task<Dictionary<Guid, List<Guid>>> GetRelatedIssuesBatchBySangamListIds(List<Guid> ids)
    {
        // The null filter lets Key!.Value below unwrap every group key.
        return await GetEntityRepository()
            .Where(x => ids.Contains(x.Id) && x.ReporterOrganizationId != null) 
            .GroupBy(x => x.ReporterOrganizationId)
            .Select(x => new
            {
                Key = x.Key,
                IssueIds = x.Select(y => y.Id).ToList()
            })
            .ToDictionaryAsync(x => x.Key!.Value, x => x.IssueIds);
    }
}
