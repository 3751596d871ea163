using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;


namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {
        /// <summary>
        /// Fills display-only columns in place on the given rows; each block runs only when its
        /// column is among the visible ones, so hidden columns cost no query.
        /// </summary>
        public async Task EnrichIssueGridInlineItemsAsync(List<IssueGridInlineDto> entities, List<string> visibleColumns, LanguageCode lang, Uri jiraUri)
        {
            if (visibleColumns.Contains("JiraIssueLink") && jiraUri != null)
            {
                entities.ForEach(x =>
                {
                    x.JiraIssueLink = $"{jiraUri.Scheme}://{jiraUri.Authority}/browse/{x.JiraIssueKey}";
                });
            }

            if (visibleColumns.Contains(nameof(IssueGridInlineDto.JiraIssueStatusId)))
            {
                var statusIds = entities.Where(x => x.JiraIssueStatusId.HasValue).Select(x => x.JiraIssueStatusId).Distinct();
                // The distinct ids are sent in one query; when no row has a status id the list is
                // empty and no lookup follows.
                var statuses = await _context.JiraIssueStatus.Where(x => statusIds.Contains(x.Id)).Select(x => new { x.Id, Name = x.FullPathName.Entries.FirstOrDefault(e => (int)e.LanguageCode == (int)lang)!.Text }).ToListAsync();
                var statusesDict = statuses.ToDictionary(x => x.Id, x => x.Name);
                entities.ForEach(x =>
                {
                    // Every non-null id must be found in the loaded statuses, or the dictionary
                    // indexer throws.
                    x.JiraIssueStatus = x.JiraIssueStatusId != null ? statusesDict[x.JiraIssueStatusId.Value] : null;
                });
            }
            if (visibleColumns.Contains(nameof(IssueGridInlineDto.JiraIssuePriorityId)))
            {
                var priorityIds = entities.Where(x => x.JiraIssuePriorityId.HasValue).Select(x => x.JiraIssuePriorityId).Distinct();
                // Same lookup as for statuses, keyed by priority id and reading the name in the
                // requested language.
                var statuses = await _context.JiraIssuePriority.Where(x => priorityIds.Contains(x.Id)).Select(x => new { x.Id, Name = x.Name.Entries.FirstOrDefault(e => (int)e.LanguageCode == (int)lang)!.Text }).ToListAsync();
                var prioritiesDict = statuses.ToDictionary(x => x.Id, x => x.Name);
                entities.ForEach(x =>
                {
                    x.JiraIssuePriority = x.JiraIssuePriorityId != null ? prioritiesDict[x.JiraIssuePriorityId.Value] : null;
                });
            }
        }
    }
}
