/*
 * Fills in the display name and color of the priority and status on issue grid rows, each in its
 * own method. Each method collects the referenced ids only when that column is visible, and
 * returns early without a database call when there are none. Otherwise it loads the matching rows
 * in a single query, keeping the name text for the requested language and the color. It then
 * writes both values back onto the same DTO instances in place.
 */
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {


        private async Task EnrichPriorityNames(List<IssueGridInlineDto> entities, LanguageCode lang, List<string> visibleColumns)
        {
            // ---- Priority ----
            var priorityIds = new List<Guid>();
            // The column key is matched exactly. If it is absent from visibleColumns, no ids are
            // gathered, so the method returns before querying.
            if (visibleColumns.Contains("IssuePriorityId"))
            {
                priorityIds.AddRange(entities.Where(x => x.IssuePriorityId.HasValue).Select(x => x.IssuePriorityId!.Value));
            }

            // This covers an empty grid, a hidden column, or rows that all have a null priority.
            if (!priorityIds.Any())
            {
                return;
            }

            var distinctPriorityIds = priorityIds.Distinct();

            // The result is keyed by Id. For example, rows with ids A, A and null give the
            // distinct set {A}, one query, and two rows that receive A's name and color.
            var priorityDict = (await _context.IssuePriority
                .Where(x => distinctPriorityIds.Contains(x.Id))
                .Select(x => new
                {
                    x.Id,
                    Name = x.Name.Entries
                               .FirstOrDefault(e => e.LanguageCode == lang)
                               .Text,
                    x.Color
                })
                .ToListAsync())
                .ToDictionary(x => x.Id, x => new { x.Name, x.Color });

            entities.ForEach(entity =>
            {
                if (entity.IssuePriorityId.HasValue)
                {
                    // Rows whose id has no matching database row get null for both fields. Rows
                    // with no id are left unchanged.
                    entity.IssuePriorityName =
                        priorityDict.TryGetValue(entity.IssuePriorityId.Value, out var p)
                            ? p.Name
                            : null;
                    entity.IssuePriorityColor =
                        priorityDict.TryGetValue(entity.IssuePriorityId.Value, out var c)
                            ? c.Color
                            : null;
                }
            });
        }

        private async Task EnrichStatusNames(List<IssueGridInlineDto> entities, LanguageCode lang, List<string> visibleColumns)
        {
            // ---- Status ----
            var statusIds = new List<Guid>();
            // This works the same way as the priority path, but for the "IssueStatusId" column.
            if (visibleColumns.Contains("IssueStatusId"))
            {
                statusIds.AddRange(entities.Where(x => x.IssueStatusId.HasValue).Select(x => x.IssueStatusId!.Value));
            }

            if (!statusIds.Any())
            {
                return;
            }

            var distinctStatusIds = statusIds.Distinct();

            // The name is the Text of the first translation entry whose LanguageCode equals lang.
            var statusDict = (await _context.IssueStatus
                .Where(x => distinctStatusIds.Contains(x.Id))
                .Select(x => new
                {
                    x.Id,
                    Name = x.Name.Entries
                               .FirstOrDefault(e => e.LanguageCode == lang)
                               .Text,
                    x.Color
                })
                .ToListAsync())
                .ToDictionary(x => x.Id, x => new { x.Name, x.Color });

            entities.ForEach(entity =>
            {
                // A status id with no match sets both the name and the color to null.
                if (entity.IssueStatusId.HasValue)
                {
                    entity.IssueStatusName =
                        statusDict.TryGetValue(entity.IssueStatusId.Value, out var s)
                            ? s.Name
                            : null;
                    entity.IssueStatusColor =
                       statusDict.TryGetValue(entity.IssueStatusId.Value, out var c)
                           ? c.Color
                           : null;
                }
            });
        }

    }
}
