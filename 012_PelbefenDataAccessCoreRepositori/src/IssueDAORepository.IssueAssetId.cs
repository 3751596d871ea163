/*
 * Finds the asset belonging to the agent who authored a help-desk issue, using two queries: first
 * the issue's author agent, then that agent's asset.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Web.DTO.HelpDesk;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using System.Linq.Expressions;
using Issue = Pelbefen.Domain.Entities.HelpDdesk.Issue;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {
        public async Task<Guid?> GetIssueAssetIdAsync(Guid issueId)
        {
            // This is null if no issue has this id or if the issue has no author agent.
            Guid? agentId = await GetEntityRepository()
                    .Where(x => x.Id == issueId)
                    .Select(x => x.AuthorAgentId)
                    .FirstOrDefaultAsync();

            if (agentId is not null)
            {
                // With several matching assets, whichever row the database returns first is used.
                // With none, this is Guid.Empty, which the caller receives as a non-null value.
                Guid assetId = await _context.Asset
                    .Where(x => x.AgentId == agentId)
                    .Select(x => x.Id)
                    .FirstOrDefaultAsync();
                return assetId;
            }

            return null;
        }

    }
}
