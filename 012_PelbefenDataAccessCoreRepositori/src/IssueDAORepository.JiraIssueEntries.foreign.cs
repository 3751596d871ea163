using AutoMapper;
using Kendo.Mvc.Extensions;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories {
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF> {

        /// <summary>
        /// Links each row to the tracker and copies summary and status, using one query for all the
        /// key lists in the batch.
        /// </summary>
        private async Task PopulateJiraIssueEntries(Uri jiraUri, List<IssueGridInlineDto> entities, LanguageCode lang, List<string> visibleColumns) {
            // 1. Distinct Jira keys actually present
            var jiraKeys = new List<string>();
            // The key is the row's whole key list string, so a lookup only matches a stored ticket
            // whose key equals that full string.
            if (visibleColumns.Contains(nameof(IssueGridInlineDto.JiraIssues)))
                jiraKeys = entities.Where(x => !string.IsNullOrEmpty(x.JiraIssueKeyList))
                                           .Select(x => new string( x.JiraIssueKeyList))
                                           .Distinct()
                                           .ToList();

            if (!jiraKeys.Any())
                return;

            // 2. Query JiraWPIMEntry by Key IN (...)
            var jiraEntries = await _context.JiraIssueEntries.AsNoTracking()
                .Where(x => jiraKeys.Contains(x.JSMTicketKey))
                .Select(x => new { x.JSMTicketKey, x.Summary, x.Status })
                .ToListAsync();

            // When no ticket matches, rows keep their existing link and ticket fields.
            if (!jiraEntries.Any())
                return;

            // 3. Build dict for fast lookup
            var jiraDict = jiraEntries.ToDictionary(
                x => x.JSMTicketKey,
                x => new { x.Summary, x.Status }
            );

            // 4. Populate DTOs
            entities.ForEach(x => {
                if (!string.IsNullOrEmpty(x.JiraIssueKeyList) && visibleColumns.Contains(nameof(IssueGridInlineDto.JiraIssues))) {
                    // AbsoluteUri adds a trailing slash to a host-only address, so "browse/" is
                    // joined without one; a list "A-1;A-2" goes into the path as is.
                    x.JiraIssueKeysUri = $"{jiraUri.AbsoluteUri}browse/{x.JiraIssueKeyList}";
                    x.JiraIssues = new List<JiraWPIMEntryReadNameDto>() { new JiraWPIMEntryReadNameDto {
                        // StringSplitOptions.None keeps empty parts, so "A-1;;A-2" gives three
                        // items, one of them empty.
                        WPIMNumbers = x.JiraIssueKeyList.Split(new[] { ";" }, StringSplitOptions.None).ToList(),
                        UrlToKeys = x.JiraIssueKeysUri,
                        Summary = jiraDict.GetValueOrDefault(x.JiraIssueKeyList)!.Summary,
                        Status = jiraDict.GetValueOrDefault(x.JiraIssueKeyList)!.Status
                    } };
                }

            });
        }
    }
}
