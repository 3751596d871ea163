/*
 * Fills in impact name and color on issue grid rows with one batched query. When the IssueImpactId
 * column is visible, it collects the rows' impact ids and loads each distinct impact's name for
 * the requested language along with its color. It then writes those values back onto the matching
 * rows in place.
 */
using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {

        /// <summary>
        /// Changes the passed rows directly; a row with no impact id, or with an id that has no
        /// matching impact, keeps its current name and color.
        /// </summary>
        private async Task EnrichImpactDataAsync(LanguageCode lang, List<string> visibleColumns, List<IssueGridInlineDto> entities)
        {
            // check if impacts need to be loaded

            var impactIds = new List<Guid>();
            // If the column is hidden, impactIds stays empty and no query runs.
            if (visibleColumns.Contains("IssueImpactId"))
            {
                impactIds.AddRange(entities.Where(x => x.IssueImpactId.HasValue).Select(x => x.IssueImpactId.Value));
            }
            if (impactIds.Any())
            {
                var distinctImpactIds = impactIds.Distinct();
                var impacts = await _context.IssueImpact
                    .Where(x => distinctImpactIds.Contains(x.Id))
                    .Select(x => new { x.Id, Name = x.Name.Entries.FirstOrDefault(x => x.LanguageCode == lang).Text, x.Color })
                    .ToListAsync();
                // Keyed by Id so each row can be matched without scanning the list.
                var impactDict = impacts.ToDictionary(x => x.Id, x => new { x.Name, x.Color });
                entities.ForEach(v =>
                {
                    // Skips ids that returned no impact from the query.
                    if (v.IssueImpactId.HasValue && impactDict.ContainsKey(v.IssueImpactId.Value))
                    {
                        var value = impactDict[v.IssueImpactId.Value];
                        v.IssueImpactName = value.Name;
                        v.IssueImpactColor = value.Color;
                    }
                });
            }
        }
    }
}
